/*
 * Builds a music scene around a generated clip and checks how loudness drives the audio peer's
 * amplitude, particle bursts, outline colours, a tunnel's depth and a rotator's angle. Song makes
 * three one-second parts, a loud tone, a quiet tone and silence, so values can be read at known
 * times. Each test runs frames and reads the objects returned by Scenes.Music.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MusicTests
{
    // A second each of a loud and a quiet 440 Hz tone, then a second of silence.
    static AudioClip Song(float loud = 0.8f, float quiet = 0.2f)
    {
        // 24000 mono samples at 8000 Hz give three seconds. Samples 0 to 7999 use loud, 8000 to
        // 15999 use quiet, and the rest are zero, each scaled onto a 440 Hz sine.
        var samples = Enumerable.Range(0, 24000).Select(i => (i < 8000 ? loud : i < 16000 ? quiet : 0) * MathF.Sin(i * 2 * MathF.PI * 440 / 8000));
        return new AudioClip("song", samples.ToArray(), 1, 8000);
    }

    [Fact]
    public void AudioPeerGivesTheLoudnessAgainstTheLoudestSoFar()
    {
        Scenes.Music(Song());
        PlayerLoop.Run(0.5f);
        // The loud part is also the loudest heard so far, so it reads 1 against itself.
        Assert.Equal(1, AudioPeer.Instance._AmplitudeBuffer, 2);
        PlayerLoop.Run(0.55f);
        // Just after the loud part the value is only between 0.9 and 0.99, so it decays over
        // frames instead of dropping at once.
        Assert.InRange(AudioPeer.Instance._AmplitudeBuffer, 0.9f, 0.99f);
        PlayerLoop.Run(0.8f);
        // In the quiet part it settles at 0.2 / 0.8 = 0.25 of the loudest so far.
        Assert.Equal(0.25f, AudioPeer.Instance._AmplitudeBuffer, 2);
        PlayerLoop.Run(0.5f);
        Assert.Equal(0, AudioPeer.Instance._AmplitudeBuffer);
        Scenes.Music(Song(0, 0));
        PlayerLoop.Run(0.5f);
        // With nothing loud ever heard, the amplitude stays at 0.
        Assert.Equal(0, AudioPeer.Instance._AmplitudeBuffer);
    }

    [Fact]
    public void FireEffectStartsABurstWhileLoudAndNeverRestartsOne()
    {
        var fire = Scenes.Music(Song()).Fire;
        PlayerLoop.Run(0.25f);
        // Single requires exactly one of the three child systems to be playing.
        var burst = Enumerable.Range(0, 3).Select(i => fire.GetChild(i).GetComponent<ParticleSystem>()).Single(p => p.isPlaying);
        float time = burst.time;
        PlayerLoop.Run(1);
        // Its time advancing by exactly one second shows it was not restarted while the sound
        // stayed loud.
        Assert.Equal(time + 1, burst.time, 3);
        fire = Scenes.Music(Song(0, 0)).Fire;
        PlayerLoop.Run(1);
        Assert.DoesNotContain(Enumerable.Range(0, 3), i => fire.GetChild(i).GetComponent<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void MaterialMusicColoursTheOutlinesFromTheLoudnessAndTheTime()
    {
        var materials = Scenes.Music(Song()).Materials;
        PlayerLoop.Run(0.5f);
        // Every outline's red channel matches the amplitude of 1 during the loud part.
        Assert.All(materials, m => Assert.Equal(1, m.GetColor("_SolidOutline").r, 3));
        PlayerLoop.Run(2.5f);
        var outline = materials[1].GetColor("_SolidOutline");
        Assert.Equal(0.25f, outline.r, 3);
        // Green is 0.25 times a fixed factor and a term that falls from 1 to 0 within each second
        // of Time.time.
        Assert.Equal(0.25f * 0.9216f * (1 - Time.time % 1), outline.g, 3);
    }

    [Fact]
    public void PhylloTunnelMovesByTheLoudnessAndKeepsTheCameraAtItsDistance()
    {
        var music = Scenes.Music(Song());
        PlayerLoop.Run(0.5f);
        // Half a second of loudness moves the tunnel to just under z = 3, and the camera stays 10
        // units behind it.
        Assert.InRange(music.Tunnel.position.z, 2.9f, 3);
        Assert.Equal(music.Tunnel.position.z - 10, music.Camera.position.z, 3);
        PlayerLoop.Run(2.5f);
        float z = music.Tunnel.position.z;
        PlayerLoop.Run(0.5f);
        // After three seconds the clip is silent, so the tunnel no longer moves.
        Assert.Equal(z, music.Tunnel.position.z);
    }

    [Fact]
    public void RotatorMusicTurnsWithTheLoudness()
    {
        var rotator = Scenes.Music(Song()).Rotator;
        PlayerLoop.Run(0.5f);
        Assert.Equal(1.5f, rotator.localEulerAngles.z, 3);
        PlayerLoop.Run(1.4f);
        Assert.Equal(1, rotator.localEulerAngles.z, 2);
        PlayerLoop.Run(1);
        // The angle falls as loudness drops, reaching 0.75 degrees once the clip is silent.
        Assert.Equal(0.75f, rotator.localEulerAngles.z, 3);
    }
}
