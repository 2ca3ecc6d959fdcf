/*
 * Checks items on the grid. Level.Item's flag picks either a hovering, draggable MovableItem or a
 * FixedItem that holds its cell. A drag snaps the item to a free cell's centre while the handle
 * and info bubbles follow it, and dragging the fugue moves its root object. Each test steps at
 * least one frame before asserting.
 */
using UnityEngine;
using Xunit;
using Type = GameplayItem.Type;

public class MovableItemTests : SceneTest
{
    readonly Level level;
    readonly GameplayItem bell;

    /// <summary>
    /// xUnit builds a new instance for every test, so each test gets a fresh level with a bell in
    /// cell (2, 0), in the scene SceneTest has just cleared.
    /// </summary>
    public MovableItemTests()
    {
        level = new Level(false);
        bell = level.Item(Type.Cloche, 2.5f, .5f, true);
    }

    [Fact]
    public void ItemsStartMovableFixedOrMoving()
    {
        GameplayItem reflector = level.Item(Type.Reflecteur, .5f, 2.5f, true);
        GameplayItem statue = level.Item(Type.Statue, -1.5f, .5f, false);
        GameplayItem moving = level.Item(Type.Statue, .5f, -1.5f, false);
        // An item that also carries a MovingItem ends with neither FixedItem nor MovableItem and
        // keeps its collider on.
        moving.gameObject.AddComponent<MovingItem>();
        Host.Step(Level.Frame);

        Assert.Equal(.25f, bell.GetComponent<MovableItem>().verticalAmplitude);
        Assert.Equal(.2f, reflector.GetComponent<MovableItem>().verticalAmplitude);
        Assert.Same(reflector.model, reflector.GetComponent<MovableItem>().model);
        Transform hovering = bell.model.transform.FindChild("Model");
        Level.Play(1f);
        // One second in, the hover height is the .25 amplitude times sin 51°, about .194, checked
        // to three decimals.
        Assert.Equal(.25 * Mathf.Sin(51f * Mathf.Deg2Rad), hovering.localPosition.y, 3);
        Assert.Equal(35.7, hovering.localEulerAngles.y, 1);
        // Only the child named Model moves; the model's own transform stays at the origin.
        Assert.Equal(Vector3.zero, bell.model.transform.localPosition);

        Assert.NotNull(statue.GetComponent<FixedItem>());
        Assert.False(statue.GetComponent<CapsuleCollider>().enabled);
        Assert.Same(statue.gameObject, TerrainManager.instance.GetCell(-2f, 0f));

        Assert.Null(moving.GetComponent<FixedItem>());
        Assert.Null(moving.GetComponent<MovableItem>());
        Assert.True(moving.GetComponent<CapsuleCollider>().enabled);
    }

    [Fact]
    public void DraggedItemMovesToAFreeCellOnly()
    {
        level.Item(Type.Statue, -1.5f, .5f, false);
        Host.Step(Level.Frame);
        Animator handle = level.handle.GetComponent<Animator>();

        level.Mouse(bell.gameObject, 4.2f, 3.7f, "OnMouseDown", "OnMouseDrag");
        Assert.True(handle.GetBool("Visible"));
        Assert.Equal(4.2, level.handle.transform.FindChild("extrémité 2").localPosition.x, 3);
        level.Mouse(bell.gameObject, 4.2f, 3.7f, "OnMouseUp");
        Assert.False(handle.GetBool("Visible"));
        // Dropped at (4.2, 3.7), the bell snaps to the centre of cell (4, 3) and gives up its old
        // cell (2, 0).
        Assert.Equal(new Vector3(4.5f, 0f, 3.5f), bell.transform.position);
        Assert.Same(bell.gameObject, TerrainManager.instance.GetCell(4f, 3f));
        Assert.Null(TerrainManager.instance.GetCell(2f, 0f));
        Assert.False(level.manager.infobulleObject.activeSelf);
        Assert.True(level.manager.infobulleFugue.activeSelf);

        // (-1.2, .7) floors to cell (-2, 0), which the statue holds, so the drop is refused and
        // the bell stays put.
        level.Mouse(bell.gameObject, -1.2f, .7f, "OnMouseDown", "OnMouseDrag", "OnMouseUp");
        Assert.Equal(new Vector3(4.5f, 0f, 3.5f), bell.transform.position);

        bell.gameObject.SendMessage("FixPosition", true);
        level.Mouse(bell.gameObject, 1.5f, 1.5f, "OnMouseDown", "OnMouseDrag", "OnMouseUp");
        Assert.False(handle.GetBool("Visible"));
        Assert.Equal(new Vector3(4.5f, 0f, 3.5f), bell.transform.position);
    }

    [Fact]
    public void DraggedFugueMovesItsRootObject()
    {
        Host.Step(Level.Frame);

        level.Mouse(level.fugue.gameObject, 2.2f, 4.6f, "OnMouseDown", "OnMouseDrag", "OnMouseUp");
        Assert.Equal(new Vector3(2.5f, 0f, 4.5f), level.fugue.rootObject.position);
        Assert.Same(level.fugue.gameObject, TerrainManager.instance.GetCell(2f, 4f));
        Assert.False(level.manager.infobulleFugue.activeSelf);
        Assert.True(level.manager.infobulleObject.activeSelf);
    }
}
