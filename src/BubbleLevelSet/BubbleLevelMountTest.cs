/*
 * Drives the pivoting bubble from its world roll shifted by 180 degrees and its local x position,
 * aiming at four times the mount roll and limiting travel by x rather than by angle. Each physics
 * step turns the angle error into a speed. The speed is scaled down as the bubble nears either x
 * limit while still moving outward. The bubble is turned about the pivot only when that speed
 * clears a small deadband.
 */
using System;
using UnityEngine;
using FistVR;

namespace RalvaRix.BubbleLevelSet
{
    public partial class BubbleLevelMountTest : MonoBehaviour
    {
        public FVRFireArmAttachment attachment;
        public GameObject level_bubble;
        public Transform customPivot;

        // Use this for initialization
        void Start()
        {
        }

        // Called once per physics step
        void FixedUpdate()
        {
            // Get bubble level current z
            float curBubbleZ;
            curBubbleZ = level_bubble.transform.eulerAngles.z - 180;
            // The x position is measured from 0.000215, which the limit checks below treat as the
            // vial's center.
            float curBubbleX = level_bubble.transform.localPosition.x - 0.000215f;

            // Invert z if attached_to_mount (bubble inverted/upside-down)
            float z;
            if (attachment != null && attachment.curMount != null)
            {
                z = attachment.curMount.GetRootMount().transform.eulerAngles.z;

                // Convert to -180 < z < 180
                if (180 < z && z < 360)
                {
                    z -= 360;
                }
                if (180 < curBubbleZ && curBubbleZ < 360)
                {
                    curBubbleZ -= 360;
                }

                // Invert to count for eg. shotgun level
                z = -z;
            }
            else
            {
                z = attachment.transform.eulerAngles.z;

                // Convert to -180 < z < 180
                if (180 < z && z < 360)
                {
                    z -= 360;
                }
                if (180 < curBubbleZ && curBubbleZ < 360)
                {
                    curBubbleZ -= 360;
                }
            }

            curBubbleZ = -curBubbleZ;
            float errorAngle = 4f * z - curBubbleZ;
            float adjustVelo = errorAngle;

            // Past ±0.000032 and still moving outward, the speed is scaled by (0.000034 - |x|) *
            // 20000, giving 0.04 at 0.000032 and 0.02 at 0.000033. Beyond 0.000034 the factor
            // turns negative and reverses the turn.
            if (curBubbleX > 0.000032f && adjustVelo > 0)
                adjustVelo *= (0.000034f - curBubbleX) * 20000;
            else if ((curBubbleX < -0.000032f) && adjustVelo < 0)
                adjustVelo *= (curBubbleX + 0.000034f) * 20000;

            // Speeds of 0.01 or less are skipped, so small leftover errors leave the bubble still.
            // The turn axis is the bubble's own negative forward.
            if (Math.Abs(adjustVelo) > (0.01f))
                level_bubble.transform.RotateAround(customPivot.position, -level_bubble.transform.forward, adjustVelo * Time.deltaTime);
        }
    }
}
