using UnityEngine;

namespace RalvaRix.BubbleLevelSet
{
    public partial class CosineMount : MonoBehaviour
    {
        public GameObject wheel;

        // Use this for initialization
        void Start()
        {
        }

        // Called once per physics step
        void FixedUpdate()
        {
            Vector3 testRotation = wheel.transform.eulerAngles;
            // X is forced to -90 each physics step so the wheel keeps only its Y and Z turn.
            testRotation.x = -90f;

            wheel.transform.eulerAngles = testRotation;
        }
    }
}
