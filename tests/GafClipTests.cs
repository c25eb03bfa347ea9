using GAF.Core;
using GAFInternal.Core;
using GAFInternal.Data;
using GAFInternal.Objects;
using UnityEngine;
using Xunit;

// Job 28: gotoAndPlay hands the frame's object states to the clip's own setState.
[Collection("Engine")]
public class GafClipTests
{
    // One object, a unit quad, in frame 0; 100 pixels per unit at scale 2 make 50 pixels a unit.
    static GAFObjectStateData Play<T>(GAFMovieClipInternal<T> clip, bool cacheStates) where T : Component
    {
        clip.settings.cacheStates = cacheStates;
        clip.settings.pixelsPerUnit = 100;
        clip.settings.scale = 2;
        clip.settings.pivotOffset = new Vector2(1, -1);
        var quad = new GAFObject { initialVertices = new[] { V(0, 0), V(1, 0), V(1, 1), V(0, 1) } };
        quad.serializedProperties.offset = new Vector2(0.5f, 0.25f);
        var state = new GAFObjectStateData { id = 7, a = 2, b = 0.5f, c = -1, d = 1, localPosition = new Vector2(100, 50) };
        clip.asset.objects[7] = quad;
        clip.asset.frames[0] = new[] { state };
        clip.gotoAndPlay(0);
        return state;
    }

    static Vector3 V(float x, float y) { return new Vector3(x, y, 0); }

    [Fact]
    public void GotoAndPlayGivesTheStatesTheirQuadVertices()
    {
        // Affine part (x' = 2x - y, y' = 0.5x + y), then for the baked clip the position in units
        // (2, -1, y flipped) plus offset (0.5, 0.25) and pivot (1, -1).
        Assert.Equal(new[] { V(3.5f, -1.75f), V(5.5f, -1.25f), V(4.5f, -0.25f), V(2.5f, -0.75f) },
            Play(new GameObject("clip").AddComponent<GAFBakedMovieClip>(), true).vertices);
        Assert.Equal(new[] { V(0, 0), V(2, 0.5f), V(1, 1.5f), V(-1, 1) },
            Play(new GameObject("clip").AddComponent<GAFMovieClip>(), true).vertices);
    }

    [Fact]
    public void NoVerticesWhenStatesAreNotCached()
    {
        Assert.Null(Play(new GameObject("clip").AddComponent<GAFBakedMovieClip>(), false).vertices);
    }
}
