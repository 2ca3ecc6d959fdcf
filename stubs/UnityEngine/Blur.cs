// Stand-in for the Blur image effect of Unity's standard assets: it only holds whether it is on.
using UnityEngine;

public class Blur : MonoBehaviour { }
