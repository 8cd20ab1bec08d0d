using UnityEngine;

/// <summary>
/// 第三背景的消融特效
/// </summary>
public class ThirdUIMeltEffect : MonoBehaviour
{
}
