/*
 * Checks scene components frame by frame. The scoreboard copies the camera's forward direction,
 * the slider's value label follows the slider, and the aim cursor's circle shows, moves and scales
 * while the mouse drags from the ball. OneInstanceTests builds bare objects instead of a scene to
 * check which OneInstance component stays as the shared instance and which copies are destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ComponentTests : SceneTest
{
    [Fact]
    public void ScoreboardFacesTheCameraSliderTextFollowsAndAimCursorFollowsTheDrag()
    {
        Transform camera = Camera.main.transform;
        // The scoreboard's forward direction matches the tilted camera only after a frame has run;
        // the angles are then put back for the rest of the test.
        camera.eulerAngles = new Vector3(10, 30, 0);
        Engine.RunFrame();
        Assert.True(camera.rotation * Vector3.forward == Find<Transform>("Scoreboard").rotation * Vector3.forward);
        camera.eulerAngles = Vector3.zero;

        Assert.Equal("0.5", Find<Text>("SliderValue").text);
        Run("slide Slider 0.8");
        Assert.Equal("0.8", Find<Text>("SliderValue").text);
        Run("slide Slider 0.5");

        // The circle is the cursor's first child and stays hidden until a press lands on the
        // ball's screen point.
        GameObject circle = GameObject.Find("AimCursor").transform.GetChild(0).gameObject;
        Assert.False(circle.activeSelf);
        Vector3 ball = Camera.main.WorldToScreenPoint(GameObject.Find("Ball").transform.position);
        Input.mousePosition = ball;
        Input.PressKey(KeyCode.Mouse0);
        Engine.RunFrame();
        Assert.True(circle.activeSelf);
        // A press on the ball puts the circle 0.15 above the world origin.
        Assert.True(new Vector3(0, 0.15f, 0) == circle.transform.position);
        // Dragging 200 pixels below the ball lifts the circle above a height of 3.
        Input.mousePosition = ball - new Vector3(0, 200, 0);
        Engine.RunFrame();
        Assert.True(circle.transform.position.y > 3);
        // Strength 0.5 gives radius 1.125 above that height, so the circle is 2.25 across.
        Assert.Equal(2.25f, circle.transform.localScale.x, 4);
        Input.ReleaseKey(KeyCode.Mouse0);
        Engine.RunFrame();
        Assert.False(circle.activeSelf);
    }
}

public class OneInstanceTests
{
    class Persistent : OneInstance<Persistent>
    {
    }

    /// <summary>
    /// The component is added while its owner is inactive, so isPersistant is already set when the
    /// owner becomes active.
    /// </summary>
    static Persistent Wake(bool persistent)
    {
        var owner = new GameObject("Persistent");
        owner.SetActive(false);
        var component = owner.AddComponent<Persistent>();
        component.isPersistant = persistent;
        owner.SetActive(true);
        return component;
    }

    [Fact]
    public void OneInstanceKeepsTheFirstPersistentAndDestroysASecond()
    {
        Engine.Reset();
        Persistent first = Wake(true);
        Persistent second = Wake(true);

        // The second persistent copy is destroyed while the first keeps its object. Once the first
        // object is destroyed, a new copy becomes the instance. A non-persistent copy replaces the
        // instance even while a persistent one exists.
        Assert.Same(first, Persistent.instance);
        Assert.True(second == null);
        Assert.True(first.gameObject);

        Object.Destroy(first.gameObject);
        Persistent third = Wake(true);
        Assert.Same(third, Persistent.instance);

        Persistent plain = Wake(false);
        Assert.Same(plain, Persistent.instance);
    }
}
