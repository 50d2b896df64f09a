/*
 * Runs the mod's bubble levels for one frame or one physics step on the stub engine and compares
 * the bubble's position or turn with fixed expected values. Attachment builds either a lone
 * attachment carrying the roll or a stack whose root is the gun's mount, so the mounted cases
 * check that a level follows the gun rather than its own object. BubbleX and Turn add a level
 * through dynamic binding, wire its fields, fire Update or FixedUpdate by SendMessage, and report
 * bubble x or the signed change in z. The remaining tests check the plugin's load and the wheel
 * mount's forced angle.
 */
using System.IO;
using FistVR;
using RalvaRix.BubbleLevelSet;
using RalvaRix.NightForcePlus;
using UnityEngine;
using Xunit;
using ScopeLevel = RalvaRix.BubbleLevelScope.BubbleLevelScope;
using SetLevel = RalvaRix.BubbleLevelSet.BubbleLevel;

public class LevelTests
{
    // An attachment rolled by the gun's roll; when mounted, it sits on a scope's mount, on the
    // gun's mount, and only the gun carries the roll.
    static FVRFireArmAttachment Attachment(float roll, bool mounted)
    {
        var attachment = new GameObject().AddComponent<FVRFireArmAttachment>();
        // With 45 degrees on both the attachment and the scope, a level that read either of them
        // instead of the gun at the root mount would give a different bubble.
        attachment.transform.eulerAngles = new Vector3(0, 0, mounted ? 45 : roll);
        if (mounted)
        {
            var gun = new GameObject();
            gun.transform.eulerAngles = new Vector3(0, 0, roll);
            var scope = new GameObject().AddComponent<FVRFireArmAttachment>();
            scope.transform.eulerAngles = new Vector3(0, 0, 45);
            scope.curMount = gun.AddComponent<FVRFireArmAttachmentMount>();
            attachment.curMount = scope.gameObject.AddComponent<FVRFireArmAttachmentMount>();
            attachment.curMount.carrier = scope;
        }
        return attachment;
    }

    // One frame of a level; returns the bubble's x.
    static float BubbleX<T>(float roll, bool mounted) where T : MonoBehaviour, new()
    {
        var attachment = Attachment(roll, mounted);
        // dynamic is needed because the level types share these field names but are only known
        // here as MonoBehaviour; a type lacking one of the fields fails at run time with a binder
        // exception. The stub's AddComponent has already run Awake before these fields are set.
        dynamic level = attachment.gameObject.AddComponent<T>();
        level.attachment = attachment;
        level.baseObject = attachment.gameObject;
        level.level_bubble = new GameObject();
        // SendMessage reaches every component on the object, and the stub attachment has no
        // Update, so only the level runs.
        attachment.gameObject.SendMessage("Update");
        return level.level_bubble.transform.localPosition.x;
    }

    // One physics step of a mount level; returns how far the bubble turned about z, in degrees.
    static float Turn<T>(float roll, bool mounted, Vector3 bubblePosition, Vector3 bubbleAngles) where T : MonoBehaviour, new()
    {
        var attachment = Attachment(roll, mounted);
        dynamic level = attachment.gameObject.AddComponent<T>();
        GameObject bubble = new GameObject();
        bubble.transform.localPosition = bubblePosition;
        bubble.transform.localEulerAngles = bubbleAngles;
        level.attachment = attachment;
        level.level_bubble = bubble;
        level.customPivot = new GameObject().transform;
        attachment.gameObject.SendMessage("FixedUpdate");
        // Maps the change in z into -180..180 across the 0/360 fold: a bubble starting at 0 and
        // ending at 359.88 gives (359.88 + 540) % 360 - 180 = -0.12.
        return (bubble.transform.eulerAngles.z - bubbleAngles.z + 540) % 360 - 180;
    }

    [Fact]
    public void PluginLoadRegistersItsBundle()
    {
        new GameObject().AddComponent<NightForcePlusPlugin>();
        Assert.Equal(Path.GetDirectoryName(typeof(NightForcePlusPlugin).Assembly.Location), NightForcePlusPlugin.BasePath);
        Assert.NotNull(NightForcePlusPlugin.Logger);
        // Bundles is filled only by the OtherLoader stub, which throws when a named file is
        // missing, so this passes only with the bundle file beside the test assembly.
        Assert.Contains(Path.Combine(NightForcePlusPlugin.BasePath, "fenrerio-nightforceplus"), OtherLoader.OtherLoader.Bundles);
    }

    [Fact]
    public void ScopeLevelReadsTheGunsRollThroughStackedMounts()
    {
        // Matches the unmounted set-level reading at the same roll of 2.
        Assert.Equal(0.2416f, BubbleX<ScopeLevel>(2, true), 0.0001f);
    }

    [Theory]
    [InlineData(359, -0.1334f)]
    [InlineData(10, 0.33f)]
    [InlineData(350, -0.33f)]
    public void UnmountedScopeLevelFoldsAndClamps(float roll, float x)
    {
        Assert.Equal(x, BubbleX<ScopeLevel>(roll, false), 0.0001f);
    }

    [Fact]
    public void NightForcePlusLevelReadsTheGunsRoll()
    {
        Assert.Equal(0.2416f, BubbleX<RalvaRix.NightForcePlus.BubbleLevel>(2, true), 0.0001f);
    }

    [Theory]
    [InlineData(2, true, -0.2584f)]
    [InlineData(359, true, 0.1166f)]
    [InlineData(2, false, 0.2416f)]
    public void SetLevelIsInvertedOnlyWhenMounted(float roll, bool mounted, float x)
    {
        Assert.Equal(x, BubbleX<SetLevel>(roll, mounted), 0.0001f);
    }

    [Fact]
    public void MountLevelTurnsTowardThreeTimesTheInvertedTilt()
    {
        Assert.Equal(-0.12f, Turn<BubbleLevelMount>(2, true, new Vector3(), new Vector3()), 0.0001f);
    }

    [Theory]
    [InlineData(2, false, 0, 0.12f)]      // unmounted: the attachment's own roll, not inverted
    [InlineData(10, true, 0, -0.5f)]      // capped at 25 deg/s
    [InlineData(0, true, 354, -0.036f)]   // 6 degrees: slowed to 0.3
    [InlineData(0, true, 6, 0.036f)]      // -6 degrees: slowed to 0.3
    [InlineData(355, true, 353, -0.0032f)] // past 6.3: nudged back inward against the error
    [InlineData(5, true, 7, 0.0032f)]      // past -6.3: nudged back inward against the error
    public void MountLevelCapsSlowsAndNudges(float roll, bool mounted, float bubbleY, float turn)
    {
        // bubbleY goes through the stub's 0..360 fold, so 354 stays 354 and a -6 would also be
        // stored as 354.
        Assert.Equal(turn, Turn<BubbleLevelMount>(roll, mounted, new Vector3(), new Vector3(0, bubbleY, 0)), 0.0001f);
    }

    [Fact]
    public void MountLevelVariantTurnsTowardFourTimesTheInvertedTilt()
    {
        Assert.Equal(0.16f, Turn<BubbleLevelMountTest>(2, true, new Vector3(0.000215f, 0.0001f, 0), new Vector3(0, 0, 180)), 0.0001f);
    }

    [Theory]
    [InlineData(358, 0.000033f, 180, -0.0032f)] // outward near the +x end: slowed
    [InlineData(2, 0.000033f, 180, 0.16f)]      // inward from the +x end: not slowed
    [InlineData(2, -0.000033f, 180, 0.0032f)]   // outward near the -x end: slowed
    [InlineData(0, 0, 180.009f, 0)]             // below 0.01 deg/s: no turn
    public void MountLevelVariantSlowsNearTheEndsAndRestsBelowItsDeadZone(float roll, float x, float bubbleZ, float turn)
    {
        // The x shift is added to the variant's base offset of 0.000215, and y is left at 0.
        Assert.Equal(turn, Turn<BubbleLevelMountTest>(roll, true, new Vector3(0.000215f + x, 0, 0), new Vector3(0, 0, bubbleZ)), 0.0001f);
    }

    [Fact]
    public void WheelMountForcesXToMinus90()
    {
        var mount = new GameObject().AddComponent<CosineMount>();
        mount.wheel = new GameObject();
        mount.wheel.transform.eulerAngles = new Vector3(10, 20, 30);
        mount.gameObject.SendMessage("FixedUpdate");
        var angles = mount.wheel.transform.eulerAngles;
        // -90 reads back as 270 because the stub stores angles folded into 0..360; y and z keep
        // their values.
        Assert.Equal((270f, 20f, 30f), (angles.x, angles.y, angles.z));
    }
}
