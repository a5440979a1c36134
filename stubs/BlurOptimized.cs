// Stand-in for BlurOptimized, the outside image effect that blurs the camera's view behind menus.
// The game only enables and disables it; nothing is drawn here.
using UnityEngine;

public class BlurOptimized : MonoBehaviour
{
}
