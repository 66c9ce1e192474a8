// Stand-in for VacuumShaders' Curved World (shader plug-in; not rebuilt): the controller and camera components hold their values.
using UnityEngine;

namespace VacuumShaders.CurvedWorld
{
    public class CurvedWorld_Controller : MonoBehaviour
    {
        public float _V_CW_Bend_X, _V_CW_Bend_Y, _V_CW_Bend_Z;
        public float _V_CW_Bias_X, _V_CW_Bias_Y, _V_CW_Bias_Z;
    }

    public class CurvedWorld_EagleEye : MonoBehaviour
    {
        public float fieldOfView = 60f;
    }
}
