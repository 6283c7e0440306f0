/*
 * Runs a turn-based grid level in which each accepted move steps the ice pieces one cell, in list
 * order, stopping at the first piece that no longer accepts input. Each moving piece leaves a
 * blocking piece on the cell it left, and then each live fire steps one cell toward its nearest
 * ice piece. Grid cells are kept in Icee.IcePosition, Firee.FirePosition and BlackeesPositions,
 * while DOTween animates the matching transforms by GapFactor per cell. An ice piece leaving the
 * grid or entering a blocked cell, or a fire landing on its target, clears success and schedules
 * TryAgain and EndLevel. Fires are disabled on corner or blocked cells, and when none remain the
 * level is won. EndLevel uses the static _sceneCounter to reload the numbered scene or advance to
 * the next one.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Converts transforms to grid cells and centres them, and supplies GapFactor (world units per
    /// cell) and GetSize (cells per axis).
    /// </summary>
    [SerializeField] GridSystem Grid;
    /// <summary>
    /// Parent of spawned blocking pieces and blood; its own parent is what Start, Win and
    /// TryAgainDelayed rotate or shake.
    /// </summary>
    [SerializeField] GameObject Pan;
    [SerializeField] List<Icee> Icees;
    [SerializeField] GameObject Exit;
    [SerializeField] GameObject BlackeePrefab;
    /// <summary>
    /// Animated on every move; Win activates the first entry and triggers its Win animation.
    /// </summary>
    [SerializeField] List<GameObject> Indians;
    [SerializeField] List<Firee> Firees;
    /// <summary>
    /// The world x/y of this transform becomes the local start position of each new blocking piece
    /// under Pan.
    /// </summary>
    [SerializeField] Transform IndiePosition;

    [SerializeField] List<AudioClip> IndieSounds;
    [SerializeField] Vector2 _exitPosition;
    /// <summary>
    /// Cells that block ice pieces and crush fires; the list grows as ice pieces move and may
    /// already hold cells set in the Inspector.
    /// </summary>
    [SerializeField] List<Vector2> BlackeesPositions;
    /// <summary>
    /// Index 0 is shown on a win, index 1 after a loss.
    /// </summary>
    [SerializeField] List<GameObject> _winTryeAgainPannels;
    /// <summary>
    /// Cleared by any loss and never set back on this instance; Win and EndLevel both read it, so a
    /// loss on the same move as the last fire dying still counts as a loss.
    /// </summary>
    bool success = true;
    /// <summary>
    /// Registers each ice and fire at its grid cell and snaps it to the cell centre, then gives
    /// Pan's parent one relative 360° turn over 0.4 s.
    /// </summary>
    void Start()
    {

        foreach (var icee in Icees)
        {
            icee.IcePosition = GetPositionInGrid(icee.Ice.transform);
            Center(icee.Ice.transform);
        }

        foreach (var fire in Firees)
        {
            fire.FirePosition = GetPositionInGrid(fire.Fire.transform);
            Center(fire.Fire.transform);
        }

        Pan.transform.parent.DOLocalRotate(Vector3.forward * 360, .4f, RotateMode.FastBeyond360).SetRelative(true).SetEase(Ease.Linear);

        // The cooldown lasts until the last fire's delayed tween has started, plus 0.1 s: with 3
        // fires, (3 - 1) * 0.2 + 0.1 = 0.5 s, matching EnemyTurn's 0.2 s stagger per fire. With no
        // fires it becomes -0.1, so moves are never held back.
        _inputDuration = ((Firees.Count - 1) * 0.2f) + 0.1f;
    }

    void Center(Transform t)
    {
        Grid.Center(t);
    }

    Vector2 GetPositionInGrid(Transform t)
    {
        return Grid.GetPosition(t);
    }

    /// <summary>
    /// Time of the last accepted move.
    /// </summary>
    float _lastTime;
    /// <summary>
    /// Default until Start recomputes it; set to infinity on a win so no later move is accepted.
    /// </summary>
    float _inputDuration = 1;

    /// <summary>
    /// Arrow keys are read only after the cooldown, so presses made during it are dropped. The
    /// first matching key handles the move and returns, which allows at most one move per frame.
    /// Each branch animates everything, moves the ice pieces, and then calls EnemyTurn.
    /// </summary>
    void Update()
    {
        if (Time.time - _lastTime > _inputDuration)
        {

            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                _lastTime = Time.time;

                Indians.ForEach(x =>
                {
                    x.GetComponent<Animator>()?.SetTrigger("Animate");
                });

                Icees.ForEach(x =>
                {
                    x.Ice.GetComponent<Animator>()?.SetTrigger("Animate");

                });

                Firees.ForEach(x =>
                {
                    x.Fire.GetComponent<Animator>()?.SetTrigger("Animate");

                });


                // Once a piece has IsInputValid false, the break leaves every piece after it in
                // the list unmoved on this turn.
                foreach (var i in Icees)
                {
                    if (!i.IsInputValid) { break; }

                    // Called before the cell changes, so it is the cell being left that becomes
                    // blocked.
                    InstantiateBlackee(i);

                    // The grid cell updates immediately, while the sprite catches up through the
                    // tween below.
                    i.IcePosition.x += 1;

                    // Each piece's tween waits its list index times 0.1 s, so the pieces move one
                    // after another.
                    i.Ice.transform.DOBlendableMoveBy(Vector3.right * Grid.GapFactor.x, .2f).OnStart(() =>

                                          {
                                              AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Icee"), Camera.main.transform.position);

                                          }
                                          ).SetDelay(Icees.IndexOf(i) * .1f);
                    // flipX false faces right; left moves set it to true.
                    i.Ice.GetComponent<SpriteRenderer>().flipX = false;
                    // Column must stay within 0..GetSize().x - 1; with a width of 5, reaching x =
                    // 5 is a loss.
                    if (i.IcePosition.x >= Grid.GetSize().x)
                    {
                        Debug.LogError("Game over");
                        // EndLevel reloads 2 s later, after TryAgain's 1 s panel and shake have
                        // shown.
                        Invoke(nameof(EndLevel), 2);
                        i.IsInputValid = false;
                        success = false;
                        TryAgain();
                    }


                    // Entering any blocked cell is a loss, including a cell just left by an
                    // earlier piece on this same turn.
                    if (BlackeesPositions.Contains(i.IcePosition))
                    {

                        Debug.LogError("Game over");
                        Invoke(nameof(EndLevel), 2);
                        i.IsInputValid = false;
                        success = false;
                        TryAgain();
                    }
                }

                // Fires move only after every ice piece has updated its cell, so they chase the
                // new positions.
                EnemyTurn();
                return;
            }




            // Mirrors the right move with x decreasing; going below column 0 loses.
            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                _lastTime = Time.time;

                Indians.ForEach(x =>
                {
                    x.GetComponent<Animator>()?.SetTrigger("Animate");
                });

                Icees.ForEach(x =>
                {
                    x.Ice.GetComponent<Animator>()?.SetTrigger("Animate");

                });

                Firees.ForEach(x =>
                {
                    x.Fire.GetComponent<Animator>()?.SetTrigger("Animate");

                });

                foreach (var i in Icees)
                {
                    if (!i.IsInputValid) { break; }

                    InstantiateBlackee(i);

                    i.IcePosition.x -= 1;

                    i.Ice.transform.DOBlendableMoveBy(Vector3.left * Grid.GapFactor.x, .2f).OnStart(() =>
                                          {
                                              AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Icee"), Camera.main.transform.position);

                                          }).SetDelay(Icees.IndexOf(i) * .1f);
                    i.Ice.GetComponent<SpriteRenderer>().flipX = true;
                    if (i.IcePosition.x < 0)
                    {
                        Debug.LogError("Game over");
                        Invoke(nameof(EndLevel), 2);
                        i.IsInputValid = false;
                        success = false;
                        TryAgain();
                    }


                    if (BlackeesPositions.Contains(i.IcePosition))
                    {

                        Debug.LogError("Game over");
                        Invoke(nameof(EndLevel), 2);
                        i.IsInputValid = false;
                        success = false;
                        TryAgain();
                    }
                }


                EnemyTurn();
                return;
            }




            // Adds 1 to the row but moves the sprite down on screen, because grid rows grow
            // downward; passing row GetSize().y - 1 loses.
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                _lastTime = Time.time;

                Indians.ForEach(x =>
                {
                    x.GetComponent<Animator>()?.SetTrigger("Animate");
                });

                Icees.ForEach(x =>
                {
                    x.Ice.GetComponent<Animator>()?.SetTrigger("Animate");

                });

                Firees.ForEach(x =>
                {
                    x.Fire.GetComponent<Animator>()?.SetTrigger("Animate");

                });
                foreach (var i in Icees)
                {
                    if (!i.IsInputValid) { break; }

                    InstantiateBlackee(i);

                    i.IcePosition.y += 1;

                    i.Ice.transform.DOBlendableMoveBy(Vector3.down * Grid.GapFactor.y, .2f).OnStart(() =>
                    {
                        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Icee"), Camera.main.transform.position);

                    }).SetDelay(Icees.IndexOf(i) * .1f);
                    if (i.IcePosition.y >= Grid.GetSize().y)
                    {

                        Debug.LogError("Game over");
                        Invoke(nameof(EndLevel), 2);
                        i.IsInputValid = false;
                        success = false;
                        TryAgain();
                    }

                    if (BlackeesPositions.Contains(i.IcePosition))
                    {

                        Debug.LogError("Game over");
                        Invoke(nameof(EndLevel), 2);
                        i.IsInputValid = false;
                        success = false;
                        TryAgain();
                    }
                }

                EnemyTurn();
                return;
            }




            // Subtracts 1 from the row and moves the sprite up; going below row 0 loses.
            if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                _lastTime = Time.time;

                Indians.ForEach(x =>
                {
                    x.GetComponent<Animator>()?.SetTrigger("Animate");
                });

                Icees.ForEach(x =>
                {
                    x.Ice.GetComponent<Animator>()?.SetTrigger("Animate");

                });

                Firees.ForEach(x =>
                {
                    x.Fire.GetComponent<Animator>()?.SetTrigger("Animate");
                });

                foreach (var i in Icees)
                {


                    if (!i.IsInputValid) { break; }

                    InstantiateBlackee(i);

                    i.IcePosition.y -= 1;



                    i.Ice.transform.DOBlendableMoveBy(Vector3.up * Grid.GapFactor.y, .2f).OnStart(() =>
                    {
                        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Icee"), Camera.main.transform.position);

                    }).SetDelay(Icees.IndexOf(i) * .1f);
                    if (i.IcePosition.y < 0)
                    {

                        Debug.LogError("Game over");
                        Invoke(nameof(EndLevel), 2);
                        i.IsInputValid = false;
                        success = false;
                        TryAgain();
                    }


                    if (BlackeesPositions.Contains(i.IcePosition))
                    {

                        Debug.LogError("Game over");
                        Invoke(nameof(EndLevel), 2);
                        i.IsInputValid = false;
                        success = false;
                        TryAgain();
                    }
                }

                EnemyTurn();
            }
        }

    }


    /// <summary>
    /// Same move logic as Update, for callers passing a direction: 0 right, 1 left, 2 as UpArrow, 3
    /// as DownArrow. Any other value does nothing and leaves the cooldown untouched.
    /// </summary>
    public void MobileInput(int direction)
    {
        // Shares _lastTime with the keyboard, so one cooldown covers both input paths.
        if (Time.time - _lastTime > _inputDuration)
        {
            if (direction == 0)
            {
                _lastTime = Time.time;

                Indians.ForEach(x =>
                {
                    x.GetComponent<Animator>()?.SetTrigger("Animate");
                });

                Icees.ForEach(x =>
                {
                    x.Ice.GetComponent<Animator>()?.SetTrigger("Animate");

                });

                Firees.ForEach(x =>
                {
                    x.Fire.GetComponent<Animator>()?.SetTrigger("Animate");

                });


                foreach (var i in Icees)
                {
                    if (!i.IsInputValid) { break; }

                    InstantiateBlackee(i);

                    i.IcePosition.x += 1;

                    i.Ice.transform.DOBlendableMoveBy(Vector3.right * Grid.GapFactor.x, .2f).OnStart(() =>

                                          {
                                              AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Icee"), Camera.main.transform.position);

                                          }
                                          ).SetDelay(Icees.IndexOf(i) * .1f);
                    i.Ice.GetComponent<SpriteRenderer>().flipX = false;
                    if (i.IcePosition.x >= Grid.GetSize().x)
                    {
                        Debug.LogError("Game over");
                        Invoke(nameof(EndLevel), 2);
                        i.IsInputValid = false;
                        success = false;
                        TryAgain();
                    }


                    if (BlackeesPositions.Contains(i.IcePosition))
                    {

                        Debug.LogError("Game over");
                        Invoke(nameof(EndLevel), 2);
                        i.IsInputValid = false;
                        success = false;
                        TryAgain();
                    }
                }

                EnemyTurn();

                return;
            }

            if (direction == 1)
            {
                _lastTime = Time.time;

                Indians.ForEach(x =>
                {
                    x.GetComponent<Animator>()?.SetTrigger("Animate");
                });

                Icees.ForEach(x =>
                {
                    x.Ice.GetComponent<Animator>()?.SetTrigger("Animate");

                });

                Firees.ForEach(x =>
                {
                    x.Fire.GetComponent<Animator>()?.SetTrigger("Animate");

                });

                foreach (var i in Icees)
                {
                    if (!i.IsInputValid) { break; }

                    InstantiateBlackee(i);

                    i.IcePosition.x -= 1;

                    i.Ice.transform.DOBlendableMoveBy(Vector3.left * Grid.GapFactor.x, .2f).OnStart(() =>
                    {
                        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Icee"), Camera.main.transform.position);

                    }).SetDelay(Icees.IndexOf(i) * .1f);
                    i.Ice.GetComponent<SpriteRenderer>().flipX = true;
                    if (i.IcePosition.x < 0)
                    {
                        Debug.LogError("Game over");
                        Invoke(nameof(EndLevel), 2);
                        i.IsInputValid = false;
                        success = false;
                        TryAgain();
                    }


                    if (BlackeesPositions.Contains(i.IcePosition))
                    {

                        Debug.LogError("Game over");
                        Invoke(nameof(EndLevel), 2);
                        i.IsInputValid = false;
                        success = false;
                        TryAgain();
                    }
                }


                EnemyTurn();
                return;
            }
            if (direction == 2)
            {
                _lastTime = Time.time;

                Indians.ForEach(x =>
                {
                    x.GetComponent<Animator>()?.SetTrigger("Animate");
                });

                Icees.ForEach(x =>
                {
                    x.Ice.GetComponent<Animator>()?.SetTrigger("Animate");

                });

                Firees.ForEach(x =>
                {
                    x.Fire.GetComponent<Animator>()?.SetTrigger("Animate");

                });
                foreach (var i in Icees)
                {
                    if (!i.IsInputValid) { break; }

                    InstantiateBlackee(i);

                    i.IcePosition.y += 1;

                    i.Ice.transform.DOBlendableMoveBy(Vector3.down * Grid.GapFactor.y, .2f).OnStart(() =>
                    {
                        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Icee"), Camera.main.transform.position);

                    }).SetDelay(Icees.IndexOf(i) * .1f);
                    if (i.IcePosition.y >= Grid.GetSize().y)
                    {

                        Debug.LogError("Game over");
                        Invoke(nameof(EndLevel), 2);
                        i.IsInputValid = false;
                        success = false;
                        TryAgain();
                    }

                    if (BlackeesPositions.Contains(i.IcePosition))
                    {

                        Debug.LogError("Game over");
                        Invoke(nameof(EndLevel), 2);
                        i.IsInputValid = false;
                        success = false;
                        TryAgain();
                    }
                }

                EnemyTurn();
                return;
            }
            if (direction == 3)
            {
                _lastTime = Time.time;

                Indians.ForEach(x =>
                {
                    x.GetComponent<Animator>()?.SetTrigger("Animate");
                });

                Icees.ForEach(x =>
                {
                    x.Ice.GetComponent<Animator>()?.SetTrigger("Animate");

                });

                Firees.ForEach(x =>
                {
                    x.Fire.GetComponent<Animator>()?.SetTrigger("Animate");
                });

                foreach (var i in Icees)
                {


                    if (!i.IsInputValid) { break; }

                    InstantiateBlackee(i);

                    i.IcePosition.y -= 1;



                    i.Ice.transform.DOBlendableMoveBy(Vector3.up * Grid.GapFactor.y, .2f).OnStart(() =>
                    {
                        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Icee"), Camera.main.transform.position);

                    }).SetDelay(Icees.IndexOf(i) * .1f);
                    if (i.IcePosition.y < 0)
                    {

                        Debug.LogError("Game over");
                        Invoke(nameof(EndLevel), 2);
                        i.IsInputValid = false;
                        success = false;
                        TryAgain();
                    }


                    if (BlackeesPositions.Contains(i.IcePosition))
                    {

                        Debug.LogError("Game over");
                        Invoke(nameof(EndLevel), 2);
                        i.IsInputValid = false;
                        success = false;
                        TryAgain();
                    }
                }

                EnemyTurn();
            }

        }
    }
    /// <summary>
    /// Blocks the ice piece's current cell and flies a new blocking piece from IndiePosition to it;
    /// a cell already in the list gets no second piece.
    /// </summary>
    void InstantiateBlackee(Icee icee)
    {
        if (!BlackeesPositions.Contains(icee.IcePosition))
        {

            // The ice piece's transform position with z zeroed is used as the local destination
            // under Pan.
            var tpos = icee.Ice.transform.position;
            tpos.z = 0;
            // Added before the piece moves, so later pieces' move checks and this turn's fires
            // already see the cell as blocked.
            BlackeesPositions.Add(icee.IcePosition);
            var blackee = Instantiate(BlackeePrefab, Pan.transform);
            blackee.transform.localPosition = new Vector3(IndiePosition.position.x, IndiePosition.position.y, 0);
            // One third of a cell width; for example, a GapFactor.x of 1.5 gives a scale of 0.5.
            blackee.transform.localScale = Vector3.one * .3333f * Grid.GapFactor.x;
            blackee.transform.DOLocalMove(tpos, .325f).OnComplete(() =>
            {
                AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Spikes"), Camera.main.transform.position);
            });

        }
    }


    /// <summary>
    /// Each still-valid fire, in list order, picks the ice piece nearest by straight-line grid
    /// distance and steps one cell toward it. It can then catch that piece, die on a corner, or be
    /// crushed on a blocked cell. After the loop, the level is won if no fire remains valid.
    /// </summary>
    void EnemyTurn()
    {

        foreach (var fire in Firees)
        {
            if (fire.IsEnemyValid)
            {


                // OrderBy is stable, so on a distance tie the earlier ice piece in the list is
                // chased.
                var closestIcee = Icees.OrderBy(x => (x.IcePosition - fire.FirePosition).magnitude).FirstOrDefault();
                var dir = closestIcee.IcePosition - fire.FirePosition;
                var pos = fire.FirePosition;
                // Horizontal steps come first, and the fire closes the column gap before moving
                // vertically. For example, a fire at (1,1) chasing (3,0) gives dir (2,-1) and
                // steps to (2,1). If dir is zero, the fire stays put.
                if (dir.x > 0)
                {
                    fire.FirePosition.x += 1;
                    fire.Fire.GetComponent<SpriteRenderer>().flipX = false;
                }
                else if (dir.x < 0)
                {
                    fire.FirePosition.x -= 1;
                    fire.Fire.GetComponent<SpriteRenderer>().flipX = true;
                }
                else if (dir.y > 0)
                {
                    fire.FirePosition.y += 1;
                }
                else if (dir.y < 0)
                {
                    fire.FirePosition.y -= 1;
                }
                // The step actually taken, or zero; y is negated for the tween because grid rows
                // grow downward on screen.
                var offset = fire.FirePosition - pos;
                // Delayed by the fire's index times 0.2 s, which _inputDuration is sized to cover.
                fire.Fire.transform.DOBlendableMoveBy(new Vector3(offset.x * Grid.GapFactor.x, -offset.y * Grid.GapFactor.y), .2f).OnStart(() =>
                {
                    AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Firee"), Camera.main.transform.position);

                }).SetDelay(Firees.IndexOf(fire) * 0.2f);


                // Only the chased piece is checked, and only at the fire's new cell.
                if (closestIcee.IcePosition == fire.FirePosition)
                {
                    Debug.LogError("Game over");
                    Invoke(nameof(EndLevel), 2);
                    closestIcee.IsInputValid = false;
                    success = false;
                    TryAgain();
                }


                // Reaching any of the four corners disables the fire; with width 5 and height 4
                // these are (0,0), (4,0), (0,3) and (4,3).
                if (fire.FirePosition.y == 0)
                {
                    if (fire.FirePosition.x == 0 || fire.FirePosition.x == Grid.GetSize().x - 1)
                    {
                        DestroyFiree(fire);
                    }
                }

                if (fire.FirePosition.y == Grid.GetSize().y - 1)
                {
                    if (fire.FirePosition.x == 0 || fire.FirePosition.x == Grid.GetSize().x - 1)
                    {
                        DestroyFiree(fire);
                    }

                }

                // Blood goes at the transform position plus the step, because the delayed move
                // tween has not yet moved the transform.
                if (BlackeesPositions.Contains(fire.FirePosition))
                {
                    DestroyFiree(fire);
                    AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Crush"), Camera.main.transform.position);
                    Instantiate(Resources.Load<GameObject>("Blood"), fire.Fire.transform.position + new Vector3(offset.x * Grid.GapFactor.x, -offset.y * Grid.GapFactor.y), Quaternion.identity).transform.SetParent(Pan.transform);
                }
            }
        }


        // All returns true for an empty list, so a level with no fires is won on the first move.
        // Win runs after 1 s and EndLevel after 3 s.
        if (Firees.All(x => !x.IsEnemyValid))
        {
            Debug.LogError("Success");
            _inputDuration = float.PositiveInfinity;
            Invoke(nameof(EndLevel), 3);
            Invoke(nameof(Win), 1);
            Icees.ForEach(x =>
            {
                x.Ice.GetComponent<Animator>()?.SetTrigger("Win");
                // Doubles the scale over 1 s, using the x scale for all three axes.
                x.Ice.transform.DOScale(Vector3.one * x.Ice.transform.localScale.x * 2, 1);

            });
        }
    }

    /// <summary>
    /// Hides the first SpriteRenderer found in the fire's hierarchy and marks the fire invalid,
    /// leaving the GameObject in place; disabling it a second time on the same step changes nothing
    /// more.
    /// </summary>
    void DestroyFiree(Firee firee)
    {
        firee.Fire.GetComponentInChildren<SpriteRenderer>().enabled = false;
        firee.IsEnemyValid = false;
    }



    /// <summary>
    /// Static, so it survives scene loads and holds the current level number across them.
    /// </summary>
    static int _sceneCounter = 1;
    /// <summary>
    /// On success the counter advances 1→2…5→6, and 6 wraps back to 1; on a loss the same numbered
    /// scene reloads. The clamp keeps the name within Production1..Production5.
    /// </summary>
    void EndLevel()
    {
        if (success)
        {
            _sceneCounter++;
            if (_sceneCounter == 6)
            {

                _sceneCounter = 1;
            }
        }
        SceneManager.LoadScene("Production" + Mathf.Clamp(_sceneCounter, 1, 5));
    }
    /// <summary>
    /// Does nothing if a loss happened, even when every fire has died.
    /// </summary>
    void Win()
    {
        if (success)
        {
            AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Win"), Camera.main.transform.position);
            _winTryeAgainPannels[0].SetActive(true);

            Indians[0].SetActive(true);

            Indians[0].GetComponent<Animator>().SetTrigger("Win");
            Icees.ForEach(x =>
            {
                x.Ice.GetComponent<SpriteRenderer>().enabled = false;
            });
            // SetLoops(-1) repeats the turn endlessly, unlike Start's single turn.
            Pan.transform.parent.DOLocalRotate(Vector3.forward * 360, .4f, RotateMode.FastBeyond360).SetRelative(true).SetLoops(-1).SetEase(Ease.Linear);
        }
    }




    /// <summary>
    /// Returns to the first level after a 1 s delay.
    /// </summary>
    public void LoadFirstScene()
    {
        Invoke(nameof(LoadFirstSceneDelayed), 1);

    }
    void LoadFirstSceneDelayed()
    {

        // Reset alongside the load; otherwise the next win would advance from the old level
        // number.
        _sceneCounter = 1;
        SceneManager.LoadScene("Production1");
    }

    /// <summary>
    /// Runs once per loss condition met, so several losses in one move each schedule another
    /// TryAgainDelayed.
    /// </summary>
    void TryAgain()
    {
        Invoke(nameof(TryAgainDelayed), 1);
        Icees.ForEach(x =>
        {
            x.Ice.GetComponent<Animator>()?.SetTrigger("Dead");
        });
        Firees.ForEach(x =>
        {
            // Fires play their Win trigger when the player loses.
            x.Fire.GetComponent<Animator>()?.SetTrigger("Win");

        });

    }
    void TryAgainDelayed()
    {
        _winTryeAgainPannels[1].SetActive(true);

        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("TryAgain"), Camera.main.transform.position);
        // Shakes Pan's parent for 0.7 s with a strength of 2.
        Pan.transform.parent.DOShakePosition(.7f, 2, 90, 90, false, true );
    }




}
