/*
 * Moves a bubble along a curved vial each physics step by turning it about a pivot, so that it
 * drifts toward a spot set by the roll of the gun's root mount, or of the attachment itself when
 * it is not mounted. FixedUpdate reads the bubble's angle and the roll, wraps both into -180..180,
 * and turns their difference into a clamped angular speed. Within the ±6.3 degree travel, the
 * speed is damped near either end. Outside it, a small reverse turn brings the bubble back in.
 */
using System;
using UnityEngine;
using FistVR;

namespace RalvaRix.BubbleLevelSet
{
    public partial class BubbleLevelMount : MonoBehaviour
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
            // The bubble's place along the vial is read from its local y Euler angle.
            curBubbleZ = level_bubble.transform.localEulerAngles.y;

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
            // The target bubble angle is three times the roll. A 2 degree roll with the bubble at
            // 0 gives an error, and so a speed, of 6 degrees per second, and the clamp caps the
            // speed at 25.
            float errorAngle = 3f * z - curBubbleZ;
            float adjustVelo = errorAngle;
            adjustVelo = Mathf.Clamp(adjustVelo, -25f, 25f);

            if (curBubbleZ < 6.301f && curBubbleZ > -6.301f)
            {
                // Between 5.8 and 6.3 degrees from center, the speed is scaled by (7 - |angle|) *
                // 0.3: 0.36 at 5.8, 0.3 at 6.0 and 0.21 at 6.3, so the bubble slows as it nears
                // the vial's end.
                if (curBubbleZ < 6.3f && curBubbleZ > 5.8f)
                    adjustVelo *= (7f - curBubbleZ) * 0.3f;
                else if (curBubbleZ > -6.3f && curBubbleZ < -5.8f)
                    adjustVelo *= (7f + curBubbleZ) * 0.3f;

                level_bubble.transform.RotateAround(customPivot.position, Vector3.forward, adjustVelo * Time.deltaTime);
            }
            else
            {
                // Past the end, the bubble turns back toward center at 2 percent of the absolute
                // speed, whatever the sign of the error.
                if (curBubbleZ >= 6.3f)
                    level_bubble.transform.RotateAround(customPivot.position, Vector3.forward, -0.02f * Math.Abs(adjustVelo) * Time.deltaTime);
                else if (curBubbleZ <= -6.3f)
                    level_bubble.transform.RotateAround(customPivot.position, Vector3.forward, 0.02f * Math.Abs(adjustVelo) * Time.deltaTime);
            }
        }
    }
}
