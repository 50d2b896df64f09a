using System;
using UnityEngine;
using FistVR;

namespace RalvaRix.NightForcePlus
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
            float z;
            if (attachment != null && attachment.curMount != null)
            {
                // On a mount, the root mount's roll is read so the bubble follows the whole stack,
                // not just its own rail.
                z = attachment.curMount.GetRootMount().transform.eulerAngles.z;
            }
            else
            {
                z = baseObject.transform.eulerAngles.z;
            }

            // Convert to -180 < z < 180
            if (180 < z && z < 360)
            {
                // Unity reports 0..360; folding gives a signed tilt, so 350 becomes -10 and the
                // bubble moves left.
                z -= 360;
            }

            // Map the angle to a bubble offset, clamped to the vial length
            Vector3 temp = level_bubble.transform.localPosition;
            // Worked example: 2 degrees gives -0.0084 + 0.25 = 0.2416; about 2.7 degrees or more
            // hits the 0.33 vial end.
            temp.x = Mathf.Clamp(-0.0084f + z / 8f, -0.33f, 0.33f);
            level_bubble.transform.localPosition = temp;
        }
    }
}
