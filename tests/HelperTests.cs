/*
 * Exercises small helper components, each built by hand on an empty scene: a pool that reuses
 * inactive children, timed and immediate self-destruction, a spinner whose reporter counts draws,
 * a raycast filter, sprite size and UV maths, and coin package and toolkit lookups. Time is
 * advanced through Engine.Step and Engine.Run, so every timing check is bounded by the fixed steps
 * those calls take.
 */
using UnityEngine;
using Xunit;

public class HelperTests : GameTest
{
    [Fact]
    public void ChildPoolReusesInactiveChildrenAndGrows()
    {
        var holder = new GameObject("Prefabs");
        // The prefab sits under an inactive holder, so the template itself is never active in the
        // hierarchy while the pool copies it.
        holder.SetActive(false);
        var prefab = new GameObject("Child");
        prefab.transform.SetParent(holder.transform);
        var pool = new GameObject("Pool").AddComponent<ChildPool>();
        pool.prefab = prefab;
        Engine.Step(0.1f);
        GameObject a = pool.GetChild();
        GameObject b = pool.GetChildAtPos(new Vector2(3, 4));
        Assert.NotSame(a, b);
        Assert.True(a.activeInHierarchy && b.activeInHierarchy);
        Assert.Equal(new Vector3(3, 4), b.transform.position);
        // Deactivating a gives it back to the pool, so the next request returns that same object
        // moved to (5, 6) instead of making a third child.
        a.SetActive(false);
        Assert.Same(a, pool.GetChildAtPos(new Vector2(5, 6)));
        Assert.Equal(new Vector3(5, 6), a.transform.position);
        a.SetActive(true);
        // With a active again and b inactive, GetChild returns b, so reuse picks whichever child
        // is inactive, not only the first one made.
        b.SetActive(false);
        Assert.Same(b, pool.GetChild());
    }

    [Fact]
    public void DestroyParticleAfterItsTimeAndDestroyPrefAtOnce()
    {
        var particle = new GameObject("Particle");
        particle.AddComponent<DestroyParticle>();
        var pref = new GameObject("Pref").AddComponent<DestroyPref>();
        // The particle still exists at 0.9 s and is gone by 1.1 s, which puts its lifetime between
        // those two marks.
        Engine.Run(0.9f);
        Assert.True(particle);
        Engine.Run(0.2f);
        Assert.False(particle);
        // No step follows, so DestroyPref removes its object at once rather than at the end of a
        // frame.
        pref.Destroy();
        Assert.False(pref.gameObject);
    }

    [Fact]
    public void RotateSpinsAboutYAndReporterGuiDrawsEachPass()
    {
        var go = new GameObject("Spin");
        // The 10-degree x tilt is set first, so the check below shows that the spin changes only
        // y.
        go.transform.eulerAngles = new Vector3(10, 0, 0);
        go.AddComponent<Rotate>();
        var reporter = go.AddComponent<Reporter>();
        go.AddComponent<ReporterGUI>();
        // Ten steps of 0.05 s: y reaching 50 degrees means 100 degrees per second, and drawCount
        // of 10 means one draw per step.
        Engine.Run(0.5f, 0.05f);
        Assert.Equal(50f, go.transform.eulerAngles.y, 2);
        Assert.Equal(10f, go.transform.eulerAngles.x, 2);
        Assert.Equal(10, reporter.drawCount);
    }

    [Fact]
    public void IgnoreRaycastPassesWhileNotInteractable()
    {
        var filter = new GameObject("Panel").AddComponent<IgnoreRaycast>();
        // A false answer lets the raycast pass through the panel, so once interactable is false
        // the panel no longer catches pointer hits.
        Assert.True(filter.IsRaycastLocationValid(Vector2.zero, null));
        filter.interactable = false;
        Assert.False(filter.IsRaycastLocationValid(Vector2.zero, null));
    }

    [Fact]
    public void SpriteSizesUvsAndBorderCuts()
    {
        var border = new Vector4(8, 16, 24, 32);
        // A 256 by 128 rect at (128, 64) in a 512 by 256 texture, at 100 pixels per unit, gives
        // 2.56 by 1.28 units.
        var inner = Sprite.Create(new Texture2D(512, 256), new Rect(128, 64, 256, 128), new Vector2(0.5f, 0.5f), 100, 0, SpriteMeshType.FullRect, border);
        var whole = Sprite.Create(new Texture2D(256, 128), new Rect(0, 0, 256, 128), new Vector2(0.5f, 0.5f), 100, 0, SpriteMeshType.FullRect, border);
        Assert.Equal(2.56f, inner.GetWidth(), 4);
        Assert.Equal(1.28f, inner.GetHeight(), 4);
        Assert.Equal(256f, inner.GetWidthInPixels(), 2);
        Assert.Equal(128f, inner.GetHeightInPixels(), 2);

        // Corner UVs divide the rect edges by the texture size: 128/512 = .25, 384/512 = .75,
        // 64/256 = .25 and 192/256 = .75.
        var corners = new[] { new Vector2(.25f, .25f), new Vector2(.25f, .75f), new Vector2(.75f, .25f), new Vector2(.75f, .75f) };
        Assert.Equal(corners, inner.GetUVs());
        var uvs = new Vector2[4];
        inner.GetUVs(uvs);
        Assert.Equal(corners, uvs);
        float l = 0, t = 0, r = 0, b = 0, m1 = 0, m2 = 0, m3 = 0, m4 = 0;
        Assert.True(inner.GetUVs(ref l, ref t, ref r, ref b));
        Assert.Equal(new[] { .25f, .75f, .75f, .25f }, new[] { l, t, r, b });
        l = t = r = b = 0;
        // With border (8, 16, 24, 32) the cuts are (64+16)/256 = .3125 and (192−32)/256 = .625 in
        // v, then (128+8)/512 = .265625 and (384−24)/512 = .703125 in u.
        var innerCuts = new[] { .3125f, .625f, .265625f, .703125f };
        Assert.True(inner.GetUVs(ref l, ref t, ref r, ref b, ref m1, ref m2, ref m3, ref m4));
        Assert.Equal(new[] { .25f, .75f, .75f, .25f }, new[] { l, t, r, b });
        Assert.Equal(innerCuts, new[] { m1, m2, m3, m4 });
        l = t = r = b = m1 = m2 = m3 = m4 = 0;
        // Zero offsets give the same edges and cuts as the overload without offsets.
        Assert.True(inner.GetUVs(0, 0, 0, 0, ref l, ref t, ref r, ref b, ref m1, ref m2, ref m3, ref m4));
        Assert.Equal(new[] { .25f, .75f, .75f, .25f }, new[] { l, t, r, b });
        Assert.Equal(innerCuts, new[] { m1, m2, m3, m4 });

        Assert.True(whole.GetUVs(ref l, ref t, ref r, ref b, ref m1, ref m2, ref m3, ref m4));
        // For the full-texture sprite the cuts are 16/128, 96/128, 8/256 and 232/256.
        Assert.Equal(new[] { .125f, .75f, .03125f, .90625f }, new[] { m1, m2, m3, m4 });
        // With the first two arguments at 0.5, the second and third cuts move to the middle of the
        // centre band: 16 + 0.5·80 = 56, and 56/128 = .4375; 8 + 0.5·224 = 120, and 120/256 =
        // .46875.
        Assert.True(whole.GetUVs(0.5f, 0.5f, 0, 0, ref l, ref t, ref r, ref b, ref m1, ref m2, ref m3, ref m4));
        Assert.Equal(new[] { .125f, .4375f, .46875f, .90625f }, new[] { m1, m2, m3, m4 });
    }

    [Fact]
    public void CoinPackagesAndInstantBoosters()
    {
        Assert.Equal(new[] { 750, 4500, 9750, 21000 }, new[] { CoinPackage.Package1.GetCoins(), CoinPackage.Package2.GetCoins(),
            CoinPackage.Package3.GetCoins(), CoinPackage.Package4.GetCoins() });
        // Monster hunter is the timed kind, while reverse food takes effect at once.
        Assert.False(ToolkitType.TOOLKIT_MONSTER_HUNTER.IsInstant());
        Assert.True(ToolkitType.TOOLKIT_REVERSE_FOOD.IsInstant());
    }
}
