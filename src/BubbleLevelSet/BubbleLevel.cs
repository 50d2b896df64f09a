using System;
using UnityEngine;
using FistVR;

namespace RalvaRix.BubbleLevelSet
{
    public partial class BubbleLevel : MonoBehaviour
    {
        public FVRFireArmAttachment attachment;
        public GameObject baseObject;
        public GameObject level_bubble;

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            // Invert z if attached_to_mount (bubble inverted/upside-down)
            float z;
            if (attachment != null && attachment.curMount != null)
            {
                // The root mount's roll is used so a level mounted anywhere on a stack reads the
                // weapon's tilt.
                z = attachment.curMount.GetRootMount().transform.eulerAngles.z;

                // Convert to -180 < z < 180
                if (180 < z && z < 360)
                {
                    // Folding must happen before the sign flip below, or 350 would become -350
                    // instead of +10.
                    z -= 360;
                }

                // Invert to count for eg. shotgun level
                z = -z;
            }
            else
            {
                // Unmounted, the level reads its own base object's roll, not inverted.
                z = baseObject.transform.eulerAngles.z;

                // Convert to -180 < z < 180
                if (180 < z && z < 360)
                {
                    z -= 360;
                }
            }

            // Map the angle to a bubble offset, clamped to the vial length
            Vector3 temp = level_bubble.transform.localPosition;
            // Worked example: 1 degree gives -0.0084 + 0.125 = 0.1166; tilt beyond roughly 2.7
            // degrees pins the bubble at 0.33.
            temp.x = Mathf.Clamp(-0.0084f + z / 8f, -0.33f, 0.33f);
            level_bubble.transform.localPosition = temp;
        }
    }
}
