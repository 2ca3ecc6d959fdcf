/*
 * Exercises single scripts in scenes built by hand: a cube mesh rebuilt on request, a circle line
 * redrawn when its diameter changes, the drag handle's line, a fixed item's cell, and the camera's
 * size and menu fade. Two tests build a full Level for the handle and the camera.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ScriptTests : SceneTest
{
    /// <summary>
    /// The rebuild is driven through OnDrawGizmosSelected with the private refresh flag raised
    /// first, and SendMessage reaches every script on the object.
    /// </summary>
    static void Refresh(CubeMaker maker)
    {
        Set(maker, "refresh", true);
        maker.gameObject.SendMessage("OnDrawGizmosSelected");
    }

    [Fact]
    public void CubeRefreshBuildsEachFaceWithItsColourAndAtlasRectangle()
    {
        GameObject cube = new GameObject("Cube");
        MeshFilter filter = cube.AddComponent<MeshFilter>();
        CubeMaker maker = cube.AddComponent<CubeMaker>();
        Set(maker, "topColor", new Color(1f, 0f, 0f, 1f));
        Set(maker, "topUV", new Rect(256f, 0f, 256f, 256f));
        Refresh(maker);

        Mesh mesh = filter.sharedMesh;
        // Six faces, each of four vertices and two triangles, give 24 vertices and 36 indices; the
        // top face comes first, at y .5.
        Assert.Equal(24, mesh.vertices.Length);
        Assert.Equal(36, mesh.triangles.Length);
        Assert.All(mesh.vertices.Take(4), v => Assert.Equal(.5, v.y, 4));
        Assert.Equal(new[] { 0, 2, 1, 2, 0, 3 }, mesh.triangles.Take(6));
        Assert.Equal(new Color(1f, 0f, 0f, 1f), mesh.colors[3]);
        Assert.Equal(Color.white, mesh.colors[4]);
        Assert.Equal(new Vector2(.5f, 0f), mesh.uv[0]);
        Assert.Equal(new Vector2(.25f, .25f), mesh.uv[2]);
        Assert.Equal(new Vector2(0f, 1f), mesh.uv[6]);

        // Without the bottom face five remain, giving 20 vertices and 30 indices, and the face at
        // x -.5 moves up to the second group of four.
        Set(maker, "bottomFace", false);
        Refresh(maker);
        Assert.Equal(20, filter.sharedMesh.vertices.Length);
        Assert.Equal(30, filter.sharedMesh.triangles.Length);
        Assert.All(filter.sharedMesh.vertices.Skip(4).Take(4), v => Assert.Equal(-.5, v.x, 4));

        // A cube with no MeshFilter gets no mesh, yet its refresh flag is still cleared.
        CubeMaker bare = new GameObject("Bare").AddComponent<CubeMaker>();
        Refresh(bare);
        Assert.Null(Get(bare, "mesh"));
        Assert.False((bool)Get(bare, "refresh"));
    }

    [Fact]
    public void CircleRedrawsOnlyWhenItsDiameterChanges()
    {
        GameObject ring = new GameObject("Ring");
        LineRenderer line = ring.AddComponent<LineRenderer>();
        CircleRenderer circle = ring.AddComponent<CircleRenderer>();
        circle.diameter = 3f;
        Host.Step(Level.Frame);

        // With diameter 3, every one of the 100 points lies 3 from the centre, and the last
        // repeats the first to close the loop.
        Assert.Equal(100, line.positions.Length);
        Assert.All(line.positions, p => Assert.Equal(3, p.magnitude, 4));
        Assert.Equal(line.positions[0], line.positions[99]);

        // A point spoiled by hand survives a frame, so nothing redraws while the diameter stays
        // the same.
        line.positions[5] = Vector3.zero;
        Host.Step(Level.Frame);
        Assert.Equal(Vector3.zero, line.positions[5]);

        circle.diameter = 1f;
        Host.Step(Level.Frame);
        Assert.Equal(1, line.positions[5].magnitude, 4);

        circle.ChangeColor(Color.grey);
        Assert.Equal(Color.grey, line.startColor);
        Assert.Equal(Color.grey, line.endColor);
    }

    [Fact]
    public void DragHandleLineStopsShortOfItsSecondEnd()
    {
        Level level = new Level(false);
        Host.Step(Level.Frame);
        Transform handle = level.handle.transform;

        // Each end keeps its x and takes z -30; running from 1 to 4, the line stops at 3.3, short
        // of the second end.
        level.handle.UpdateHandlePositions(new Vector3(1f, 0f, 1f), new Vector3(4f, 0f, 5f));
        Assert.Equal(new Vector3(1f, 0f, -30f), handle.FindChild("extrémité 1").localPosition);
        Assert.Equal(new Vector3(4f, 0f, -30f), handle.FindChild("extrémité 2").localPosition);
        Vector3 lineEnd = handle.GetComponent<LineRenderer>().positions[1];
        Assert.Equal(3.3, lineEnd.x, 4);
        Assert.Equal(-30, lineEnd.z, 4);

        // Ends only .3 apart leave no line: its end sits on the first end.
        level.handle.UpdateHandlePositions(new Vector3(1f, 0f, 1f), new Vector3(1.3f, 0f, 1f));
        Assert.Equal(new Vector3(1f, 0f, -30f), handle.GetComponent<LineRenderer>().positions[1]);
    }

    [Fact]
    public void FixedItemTakesTheCellOfItsFlooredPosition()
    {
        new GameObject("Terrain").AddComponent<TerrainManager>();
        GameObject stone = new GameObject("Stone");
        // Floored, (2.7, -.3) gives cell (2, -1); truncating would have given (2, 0), which stays
        // empty.
        stone.transform.localPosition = new Vector3(2.7f, 0f, -.3f);
        stone.AddComponent<FixedItem>();
        Host.Step(Level.Frame);

        Assert.Same(stone, TerrainManager.instance.GetCell(2f, -1f));
        Assert.Null(TerrainManager.instance.GetCell(2f, 0f));
    }

    [Fact]
    public void CameraKeepsItsVisibleWidthAndFadesTheMenuOverlay()
    {
        Level level = new Level(false);
        Host.Step(Level.Frame);
        // orthographicSize is half the view's height, so size times the aspect ratio is the
        // half-width, held at 7.5: that makes the size 5.625 at 1000 by 750 and 4.21875 at 1600 by
        // 900.
        Assert.Equal(7.5, level.camera.orthographicSize * 1000f / 750f, 4);

        Screen.width = 1600;
        Screen.height = 900;
        Host.Step(Level.Frame);
        Assert.Equal(7.5, level.camera.orthographicSize * 1600f / 900f, 4);
        Assert.Equal(level.camera.orthographicSize / 10f, level.camera.transform.localScale.y);

        Blur blur = level.camera.GetComponent<Blur>();
        level.cameraManager.BlurCamera(true);
        Level.Play(.3f);
        // After .3 seconds open, the overlay has faded in to alpha .75, and the blur and overlay
        // collider are on.
        Assert.Equal(.75f, level.overlay.color.a);
        Assert.True(blur.enabled);
        Assert.True(level.cameraManager.menuOverlayCollider.enabled);

        level.cameraManager.BlurCamera(false);
        Level.Play(.3f);
        Assert.Equal(0f, level.overlay.color.a);
        Assert.False(blur.enabled);
        Assert.False(level.cameraManager.menuOverlayCollider.enabled);

        // Closed mid fade-in, then reopened mid fade-out: each fade goes on from the alpha it finds.
        foreach (bool open in new[] { false, true })
        {
            level.cameraManager.BlurCamera(open);
            Level.Play(.3f);
            level.cameraManager.BlurCamera(!open);
            Level.Play(.1f);
            float alpha = level.overlay.color.a;
            level.cameraManager.BlurCamera(open);
            Host.Step(Level.Frame);
            Assert.Equal(open, level.overlay.color.a > alpha);
            Level.Play(.3f);
            Assert.Equal(open, blur.enabled);
        }
    }
}
