using System;
using UnityEngine;
using FistVR;

namespace RalvaRix.BubbleLevelScope
{
    public partial class BubbleLevelScope : MonoBehaviour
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
                // Mounted scopes read the root mount's roll, so the bubble shows cant of the whole
                // stack.
                z = attachment.curMount.GetRootMount().transform.eulerAngles.z;
            }
            else
            {
                z = baseObject.transform.eulerAngles.z;
            }

            // Convert to -180 < z < 180
            if (180 < z && z < 360)
            {
                // Unity gives 0..360; folding makes 359 read as -1 so small left cant moves the
                // bubble left.
                z -= 360;
            }

            // Map the angle to a bubble offset, clamped to the vial length
            Vector3 temp = level_bubble.transform.localPosition;
            // Worked example: -1 degree gives -0.0084 - 0.125 = -0.1334; the bubble pins at
            // +/-0.33 past about 2.7 degrees.
            temp.x = Mathf.Clamp(-0.0084f + z / 8f, -0.33f, 0.33f);
            level_bubble.transform.localPosition = temp;
        }
    }
}
