// Stand-in for Amplify Color (colour-grading plug-in; not rebuilt): the effect component, only enabled matters.
using UnityEngine;

public class AmplifyColorEffect : MonoBehaviour { }
