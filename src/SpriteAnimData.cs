using UnityEngine;

/* @desc One sprite animation: its frames and how many play a second
 */
[System.Serializable]
public class SpriteAnimData
{
    public string _name;                            // Played by id: Animator.StringToHash of this name
    public Sprite[] _frames;
    public float _frameRate = 10f;
}
