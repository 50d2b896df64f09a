// Stand-in for the game's attachments and mounts (FistVR), which this machine lacks.
using UnityEngine;

namespace FistVR
{
    public class FVRFireArmAttachment : MonoBehaviour
    {
        public FVRFireArmAttachmentMount curMount;
    }

    public class FVRFireArmAttachmentMount : MonoBehaviour
    {
        // The attachment that carries this mount, if any.
        public FVRFireArmAttachment carrier;

        // Down a stack of mounts to the gun's own mount.
        public FVRFireArmAttachmentMount GetRootMount()
        {
            return carrier != null && carrier.curMount != null ? carrier.curMount.GetRootMount() : this;
        }
    }
}
