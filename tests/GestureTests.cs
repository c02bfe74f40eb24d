/*
 * Checks the touch and mouse gesture code at two levels. Through TouchAndMouse, mouse presses and
 * touches fed one frame at a time must give taps, double taps, scrolls and flings, and enabled
 * state is shared between inputs. Directly on GestureDetector, Feed hands in timed TouchEvents
 * with a camera position to test tap length, slop, double-tap spacing and fling speed limits.
 * VelocityTracker and PinchGestureDetector are each tested alone. Recorder writes each callback as
 * a word, so a whole sequence can be compared as one string.
 */
using System.Collections.Generic;
using RALNEZO;
using UnityEngine;
using Xunit;

public class GestureTests
{
    class Recorder : IGestureListener, IPinchGestureListener
    {
        public readonly List<string> events = new List<string>();
        public Vector3 velocity;

        public void OnDown(TouchEvent down) => events.Add("down");
        public void OnUp(TouchEvent up) => events.Add("up");
        public void OnSingleTapUp(TouchEvent tap) => events.Add("tap");
        public void OnDoubleTapUp(TouchEvent secondUp) => events.Add("double");
        public void OnScroll(TouchEvent start, TouchEvent current) => events.Add("scroll");

        public void OnFling(TouchEvent start, TouchEvent end, Vector3 cameraVelocity)
        {
            events.Add("fling");
            velocity = cameraVelocity;
        }

        public void OnTwoFingersDown(Touch first, Touch second) => events.Add("two " + first.fingerId + second.fingerId);

        public void OnPinch(Touch first, Touch second, Touch currentFirst, Touch currentSecond)
        {
            events.Add("pinch " + first.position.x + " " + currentFirst.position.x);
        }

        public void OnPinchEnd() => events.Add("end");

        /// <summary>
        /// Take returns the words gathered since the last call and clears them, so each assertion
        /// sees only the events of its own step.
        /// </summary>
        public string Take()
        {
            string all = string.Join(" ", events);
            events.Clear();
            return all;
        }
    }

    readonly Recorder recorder = new Recorder();
    Camera camera;

    /// <summary>
    /// Each input gets its own listener; the sharing test shows that enabling or disabling one
    /// input affects all of them.
    /// </summary>
    static TouchAndMouse NewInput(Recorder listener)
    {
        var input = new GameObject("Input").AddComponent<TouchAndMouse>();
        input.Init(listener, null);
        input.EnableInput();
        return input;
    }

    /// <summary>
    /// Gives a fresh scene with a camera tagged MainCamera at z = -10, which the mouse drag test
    /// moves.
    /// </summary>
    void StartScene()
    {
        Engine.Reset();
        camera = new GameObject("Camera").AddComponent<Camera>();
        camera.gameObject.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
    }

    /// <summary>
    /// The left button is pressed only if it is not already down and is released when held is
    /// false. One frame then runs so that the new state is read.
    /// </summary>
    static void Mouse(float x, bool held)
    {
        Input.mousePosition = new Vector3(x, 100);
        if (held && !Input.GetKey(KeyCode.Mouse0))
        {
            Input.PressKey(KeyCode.Mouse0);
        }
        if (!held)
        {
            Input.ReleaseKey(KeyCode.Mouse0);
        }
        Engine.RunFrame();
    }

    [Fact]
    public void MouseThroughTouchAndMouseGivesTapsScrollAndFling()
    {
        StartScene();
        NewInput(recorder);

        // Two taps at the same spot report tap for the first and double for the second.
        Mouse(100, true);
        Mouse(100, false);
        Assert.Equal("down up tap", recorder.Take());
        Mouse(100, true);
        Mouse(100, false);
        Assert.Equal("down up double", recorder.Take());

        // Three 100-pixel drags give three scrolls, and the release gives a fling. The fling
        // listener receives a camera velocity, so its x of 15 comes from the camera's 0.5-unit
        // steps, not from the pointer's pixels.
        Mouse(100, true);
        for (int step = 1; step <= 3; step++)
        {
            // A camera-panning listener moves the camera as the finger drags.
            camera.transform.position += new Vector3(0.5f, 0, 0);
            Mouse(100 + step * 100, true);
        }
        Mouse(400, false);
        Assert.Equal("down scroll scroll scroll up fling", recorder.Take());
        Assert.Equal(15f, recorder.velocity.x, 2);
    }

    [Fact]
    public void TouchesDriveTheGesturesAndAHeldFingerSendsNoMoves()
    {
        StartScene();
        NewInput(recorder);

        // The two Stationary frames at the same spot add no scroll, so only the move after Began
        // counts.
        foreach (var (x, phase) in new[] { (100f, TouchPhase.Began), (300f, TouchPhase.Moved), (300f, TouchPhase.Stationary),
            (300f, TouchPhase.Stationary), (300f, TouchPhase.Ended) })
        {
            Input.touches = new[] { new Touch { position = new Vector2(x, 100), phase = phase } };
            Engine.RunFrame();
        }
        Assert.Equal("down scroll up", recorder.Take());
    }

    [Fact]
    public void EnablingIsSharedByAllInputsAndDisablingDropsThePress()
    {
        StartScene();
        var other = new Recorder();
        TouchAndMouse first = NewInput(recorder);
        TouchAndMouse second = NewInput(other);

        // Disabling one input silences both listeners. Enabling through the other input starts
        // events again, and the first event is a down at the current mouse spot.
        first.DisableInput();
        Mouse(100, true);
        Mouse(300, true);
        Assert.Empty(recorder.events);
        Assert.Empty(other.events);

        second.EnableInput();
        Mouse(300, true);
        Assert.Equal("down", recorder.Take());

        // The press is forgotten, so the drag starts again where the finger is when re-enabled.
        first.DisableInput();
        first.EnableInput();
        Mouse(305, true);
        Mouse(305, false);
        Assert.Equal("down up tap", recorder.Take());
    }

    /// <summary>
    /// Time is in seconds. cameraX defaults to 1, so taps leave the camera still.
    /// </summary>
    static void Feed(GestureDetector detector, TouchPhase phase, float x, float time, float cameraX = 1)
    {
        detector.update(new TouchEvent(new Vector3(x, 0), KeyCode.Mouse0, phase, time), new Vector3(cameraX, 0, 0));
    }

    /// <summary>
    /// A nonzero moveTo adds a move 0.01 seconds after the press; the release then comes back at
    /// the start x.
    /// </summary>
    static void Tap(GestureDetector detector, float down, float up, float x = 0, float moveTo = 0)
    {
        Feed(detector, TouchPhase.Began, x, down);
        if (moveTo != 0)
        {
            Feed(detector, TouchPhase.Moved, moveTo, down + 0.01f);
        }
        Feed(detector, TouchPhase.Ended, x, up);
    }

    [Fact]
    public void SingleTapNeedsAShortPressInsideTheScaledSlop()
    {
        // At scale 1, a 0.17-second press with a 10-unit move still taps. A 0.19-second press is
        // too long for a tap, and an 11-unit move becomes a scroll. At scale 2, a 15-unit move is
        // still a tap.
        var detector = new GestureDetector(1, recorder);

        Tap(detector, 0, 0.17f, 0, 10);
        Assert.Equal("down up tap", recorder.Take());
        Tap(detector, 1, 1.19f);
        Assert.Equal("down up", recorder.Take());
        Tap(detector, 2, 2.1f, 0, 11);
        Assert.Equal("down scroll up", recorder.Take());

        var scaled = new GestureDetector(2, recorder);
        Tap(scaled, 0, 0.1f, 0, 15);
        Assert.Equal("down up tap", recorder.Take());
    }

    [Fact]
    public void DoubleTapNeedsTheSecondReleaseSoonAndNear()
    {
        var detector = new GestureDetector(1, recorder);

        // The second pair repeats the first with the gap between taps 0.1 seconds longer, and that
        // loses the double tap. The third pair is quick but lands 35 units away, so it also gives
        // two single taps.
        Tap(detector, 0, 0.1f);
        Tap(detector, 0.3f, 0.45f);
        Assert.Equal("down up tap down up double", recorder.Take());

        Tap(detector, 2, 2.1f);
        Tap(detector, 2.4f, 2.55f);
        Assert.Equal("down up tap down up tap", recorder.Take());

        Tap(detector, 4, 4.1f);
        Tap(detector, 4.2f, 4.3f, 35);
        Assert.Equal("down up tap down up tap", recorder.Take());

        // A move beyond the bigger slop rules out a double tap even when released on the spot.
        Tap(detector, 6, 6.1f);
        Tap(detector, 6.2f, 6.3f, 0, 31);
        Assert.Equal("down up tap down scroll up", recorder.Take());
    }

    [Fact]
    public void FlingNeedsTheMinimumSpeedAndIsCappedAtTheMaximum()
    {
        var detector = new GestureDetector(1, recorder);

        // The two drags differ only in how far the camera moves per step. Steps of 0.1 are too
        // slow for a fling. Steps of 5 give a fling whose speed is capped at 23 and whose x is
        // positive, the way the camera moved.
        foreach (float step in new[] { 0.1f, 5f })
        {
            Feed(detector, TouchPhase.Began, 0, 0, 1);
            for (int i = 1; i <= 3; i++)
            {
                Feed(detector, TouchPhase.Moved, i * 50, i * 0.1f, 1 + i * step);
            }
            Feed(detector, TouchPhase.Ended, 150, 0.35f, 1 + 3 * step);
        }
        Assert.Equal("down scroll scroll scroll up down scroll scroll scroll up fling", recorder.Take());
        Assert.Equal(23f, recorder.velocity.magnitude, 3);
        Assert.True(recorder.velocity.x > 0);
    }

    [Fact]
    public void VelocityTrackerHalvesTheAverageWithEachStep()
    {
        var tracker = new VelocityTracker();
        float time = 0;
        foreach (float x in new[] { 1f, 5f, 7f, 8f })
        {
            tracker.addMovement(new Vector3(x, 0, 0), time++);
        }
        // Displacements 4, 2, 1 a second apart: (4 + 2) / 2 = 3, then (3 + 1) / 2 = 2.
        Assert.Equal(2f, tracker.computeCurrentVelocity(100).x, 4);

        // Adding the same position again at a later time leaves the velocity at 2. The argument
        // caps the magnitude, so passing 1 gives a magnitude of 1.
        tracker.addMovement(new Vector3(8, 0, 0), 20);
        Assert.Equal(2f, tracker.computeCurrentVelocity(100).x, 4);
        Assert.Equal(1f, tracker.computeCurrentVelocity(1).magnitude, 4);

        // After reset, a single sample gives zero velocity.
        tracker.reset();
        tracker.addMovement(new Vector3(9, 0, 0), 21);
        Assert.Equal(Vector3.zero, tracker.computeCurrentVelocity(100));
        tracker.addMovement(new Vector3(10, 0, 0), 22);
        // A start and one distinct move already give a velocity.
        Assert.Equal(1f, tracker.computeCurrentVelocity(100).x, 4);
        tracker.addMovement(new Vector3(11, 0, 0), 23);
        Assert.Equal(1f, tracker.computeCurrentVelocity(100).x, 4);
    }

    /// <summary>
    /// Each finger's id is its index. Its x is 10 times (index + 1) plus the phase's numeric value,
    /// so in the pinch line, 10 is the first finger at Began and 11 the same finger at Moved.
    /// </summary>
    static Touch[] Fingers(params TouchPhase[] phases)
    {
        var touches = new Touch[phases.Length];
        for (int i = 0; i < phases.Length; i++)
        {
            touches[i] = new Touch { fingerId = i, position = new Vector2(10 * (i + 1) + (int)phases[i], 0), phase = phases[i] };
        }
        return touches;
    }

    [Fact]
    public void PinchStartsOnExactlyTwoTouchesAndEndsOnLiftOrCountChange()
    {
        var pinch = new PinchGestureDetector(recorder);
        var began = TouchPhase.Began;
        var moved = TouchPhase.Moved;

        // Null, one touch or three touches start nothing. Two touches begin the pinch, a move
        // reports the start and current x, and a lifted finger ends it.
        pinch.update(null);
        pinch.update(Fingers(began));
        pinch.update(Fingers(began, began, began));
        pinch.update(Fingers(began, began));
        pinch.update(Fingers(moved, moved));
        pinch.update(Fingers(moved, TouchPhase.Ended));
        Assert.Equal("two 01 pinch 10 11 end", recorder.Take());

        // Each of three touches, one touch, null and a canceled finger ends a running pinch with
        // OnPinchEnd.
        foreach (var touches in new[] { Fingers(moved, moved, moved), Fingers(moved), null, Fingers(TouchPhase.Canceled, moved) })
        {
            pinch.update(Fingers(began, began));
            pinch.update(touches);
        }
        Assert.Equal("two 01 end two 01 end two 01 end two 01 end", recorder.Take());

        // cancel drops the pinch without calling OnPinchEnd. The next two touches then start a new
        // pinch even though their phase is Moved.
        pinch.update(Fingers(began, began));
        pinch.cancel();
        pinch.update(Fingers(moved, moved));
        Assert.Equal("two 01 two 01", recorder.Take());
    }
}
