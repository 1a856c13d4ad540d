// Stand-in for 2D Toolkit: a text mesh, a sprite and its animator, drawn as plain renderers.
using UnityEngine;

public class tk2dTextMesh : Renderer
{
    public string text = "";
    public void Commit() { }
}

public class tk2dBaseSprite : Renderer
{
    public bool FlipX;
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSpriteAnimator : Behaviour
{
    public string playing;
    public tk2dBaseSprite Sprite { get { return GetComponent<tk2dBaseSprite>(); } }
    public void Play(string clipName) { playing = clipName; }
}
