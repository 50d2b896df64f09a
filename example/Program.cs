// Does the mod loader's and the engine's part: starts the plugin, builds a rolled gun with a stack
// of mounts carrying each level, runs a frame and a second of physics steps, and prints the readings.
using System;
using System.Globalization;
using FistVR;
using RalvaRix.BubbleLevelSet;
using RalvaRix.NightForcePlus;
using UnityEngine;
using ScopeLevel = RalvaRix.BubbleLevelScope.BubbleLevelScope;

// Parses with the invariant culture so a decimal point is read the same on any locale; a missing,
// extra or unparsable argument prints the usage and exits with code 1.
if (args.Length != 1 || !float.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var roll))
{
    Console.Error.WriteLine("usage: dotnet run --project example -- ROLL_DEGREES");
    return 1;
}

// The mod loader's part.
new GameObject().AddComponent<NightForcePlusPlugin>();
// The stub AddComponent has already run the plugin's Awake, so whatever it stored in the static
// BasePath and in the OtherLoader stub's Bundles list can be printed here.
Console.WriteLine($"plugin folder: {NightForcePlusPlugin.BasePath}");
foreach (var bundle in OtherLoader.OtherLoader.Bundles)
    Console.WriteLine($"bundle: {bundle}");

// The engine's part: gun -> mount -> scope -> second mount -> attachment carrying the levels.
var gun = new GameObject();
// Only the gun is rolled; the scope and holder stay at zero, so a mounted level shows the roll
// only if it reads the gun through the root mount.
gun.transform.eulerAngles = new Vector3(0, 0, roll);
var gunMount = gun.AddComponent<FVRFireArmAttachmentMount>();
var scope = new GameObject().AddComponent<FVRFireArmAttachment>();
scope.curMount = gunMount;
var scopeMount = scope.gameObject.AddComponent<FVRFireArmAttachmentMount>();
// Linking the scope's mount back to the scope lets GetRootMount walk from the holder's mount
// through the scope to the gun's mount.
scopeMount.carrier = scope;
var holder = new GameObject();
var attachment = holder.AddComponent<FVRFireArmAttachment>();
attachment.curMount = scopeMount;

var scopeLevel = holder.AddComponent<ScopeLevel>();
var nightForceLevel = holder.AddComponent<RalvaRix.NightForcePlus.BubbleLevel>();
var setLevel = holder.AddComponent<RalvaRix.BubbleLevelSet.BubbleLevel>();
var mountLevel = holder.AddComponent<BubbleLevelMount>();
var mountLevelTest = holder.AddComponent<BubbleLevelMountTest>();
scopeLevel.attachment = nightForceLevel.attachment = setLevel.attachment = mountLevel.attachment = mountLevelTest.attachment = attachment;
// Only these three level types get a base object; the two mount levels get a custom pivot below.
scopeLevel.baseObject = nightForceLevel.baseObject = setLevel.baseObject = holder;
scopeLevel.level_bubble = new GameObject();
nightForceLevel.level_bubble = new GameObject();
setLevel.level_bubble = new GameObject();
mountLevel.level_bubble = new GameObject();
mountLevelTest.level_bubble = new GameObject();
// Same starting offset and 180-degree turn as the test of the mount-level variant uses.
mountLevelTest.level_bubble.transform.localPosition = new Vector3(0.000215f, 0.0001f, 0);
mountLevelTest.level_bubble.transform.eulerAngles = new Vector3(0, 0, 180);
mountLevel.customPivot = mountLevelTest.customPivot = new GameObject().transform;

// A scope level whose attachment is on no mount reads its own base object.
var loose = new GameObject();
// Here the roll sits on the object itself, since its attachment's curMount stays null.
loose.transform.eulerAngles = new Vector3(0, 0, roll);
var looseLevel = loose.AddComponent<ScopeLevel>();
looseLevel.attachment = loose.AddComponent<FVRFireArmAttachment>();
looseLevel.baseObject = loose;
looseLevel.level_bubble = new GameObject();

var wheelMount = new GameObject().AddComponent<CosineMount>();
wheelMount.wheel = new GameObject();
wheelMount.wheel.transform.eulerAngles = new Vector3(10, 20, 30);

holder.SendMessage("Update");
loose.SendMessage("Update");
// Fifty steps at the stub's fixed 0.02-second deltaTime make one simulated second, so the mount
// levels' per-step turns add up, while the frame levels had a single Update.
for (var step = 0; step < 50; step++)
{
    holder.SendMessage("FixedUpdate");
    wheelMount.gameObject.SendMessage("FixedUpdate");
}

Console.WriteLine($"BubbleLevelScope (mounted) bubble x: {scopeLevel.level_bubble.transform.localPosition.x:0.0000}");
Console.WriteLine($"BubbleLevelScope (no mount) bubble x: {looseLevel.level_bubble.transform.localPosition.x:0.0000}");
Console.WriteLine($"NightForcePlus BubbleLevel bubble x: {nightForceLevel.level_bubble.transform.localPosition.x:0.0000}");
Console.WriteLine($"BubbleLevelSet BubbleLevel bubble x: {setLevel.level_bubble.transform.localPosition.x:0.0000}");
// The stub folds angles into 0..360, so a small negative turn prints just under 360.
Console.WriteLine($"BubbleLevelMount bubble z: {mountLevel.level_bubble.transform.eulerAngles.z:0.000}");
Console.WriteLine($"BubbleLevelMountTest bubble z: {mountLevelTest.level_bubble.transform.eulerAngles.z:0.000}");
var wheel = wheelMount.wheel.transform.eulerAngles;
Console.WriteLine($"CosineMount wheel: x {wheel.x:0.#} y {wheel.y:0.#} z {wheel.z:0.#}");
return 0;
