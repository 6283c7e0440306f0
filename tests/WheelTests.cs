/*
 * Spins a wheel by holding arrow keys and checks its rigidbody's angular velocity and the motion
 * amount set on its motion-vector material.
 */
using UnityEngine;
using Xunit;

public class WheelTests
{
    [Fact]
    public void HoldingUpSpinsTheWheelAndDownTurnsItBack()
    {
        var wheel = Scenes.Wheel();
        var motion = wheel.motionVectorRenderer.material;
        PlayerLoop.Run(1, KeyCode.UpArrow);
        // One second of Up gives spin -10 and amount 0.1, so the amount is 0.01 per unit of spin.
        Assert.Equal(0.1f, motion.GetFloat("_MotionAmount"), 3);
        PlayerLoop.Run(2, KeyCode.UpArrow);
        // Three seconds would give 0.3 at that rate, but the amount stops at 0.25.
        Assert.Equal(0.25f, motion.GetFloat("_MotionAmount"));
        PlayerLoop.Run(1, KeyCode.DownArrow);
        // Down adds 10 per second, taking -30 to -20, and the amount drops back to 0.2.
        Assert.Equal(-20, wheel.GetComponent<Rigidbody>().angularVelocity.x, 3);
        Assert.Equal(0.2f, motion.GetFloat("_MotionAmount"), 3);
    }

    [Fact]
    public void WithoutAMotionVectorRendererTheWheelStillSpins()
    {
        var wheel = Scenes.Wheel();
        // Without the renderer, Up still changes the spin by -10 per second: 1.5 seconds gives
        // -15.
        wheel.motionVectorRenderer = null;
        PlayerLoop.Run(1.5f, KeyCode.UpArrow);
        Assert.Equal(-15, wheel.GetComponent<Rigidbody>().angularVelocity.x, 3);
    }
}
