// Stand-in for 2D Toolkit (tk2d): sprites that record their sprite name, color, scale and clip rect, text meshes that
// show their text by the end of the frame it was set in (at once after Commit), UI items that send their
// down/up/click messages, and a timed sprite animator.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    [SerializeField] protected string spriteName = "";
    [SerializeField] protected Color _color = Color.white;
    [SerializeField] protected Vector3 _scale = Vector3.one;

    /// <summary>The name of the sprite last set (readable by the host).</summary>
    public string CurrentSpriteName { get { return spriteName; } }

    public Color color { get { return _color; } set { _color = value; } }
    public Vector3 scale { get { return _scale; } set { _scale = value; } }

    public void SetSprite(string newSpriteName)
    {
        spriteName = newSpriteName;
    }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dClippedSprite : tk2dBaseSprite
{
    [SerializeField] protected Rect _clipRect = new Rect(0, 0, 1, 1);

    /// <summary>The shown part of the sprite, in fractions of its size.</summary>
    public Rect ClipRect { get { return _clipRect; } set { _clipRect = value; } }
}

public class tk2dTextMesh : MonoBehaviour
{
    [SerializeField] string _text = "";
    [SerializeField] string committedText = "";
    [SerializeField] Color _color = Color.white;
    [SerializeField] Vector3 _scale = Vector3.one;

    /// <summary>Meshes whose text was set this frame; committed at the end of it, as tk2d's update manager does.</summary>
    static readonly List<tk2dTextMesh> queued = new List<tk2dTextMesh>();

    static tk2dTextMesh()
    {
        Engine.LateStep += (dt, udt) => { foreach (tk2dTextMesh mesh in queued.ToArray()) mesh.Commit(); queued.Clear(); };
        Engine.Cleared += queued.Clear;
    }

    /// <summary>The text to show; it shows at the end of the frame, or at once after Commit().</summary>
    public string text { get { return _text; } set { _text = value ?? ""; if (!queued.Contains(this)) queued.Add(this); } }
    public Color color { get { return _color; } set { _color = value; } }
    public Vector3 scale { get { return _scale; } set { _scale = value; } }

    /// <summary>The text on screen: the text at the last commit.</summary>
    public string CommittedText { get { return committedText; } }

    public void Commit()
    {
        committedText = _text;
    }
}

/// <summary>A touchable item: sends its messages (with itself as argument where the handler takes one) to its target.</summary>
public class tk2dUIItem : MonoBehaviour
{
    public GameObject sendMessageTarget;
    public string SendMessageOnDownMethodName = "";
    public string SendMessageOnUpMethodName = "";
    public string SendMessageOnClickMethodName = "";
    public string SendMessageOnReleaseMethodName = "";

    bool isPressed;

    public void SimulateDown()
    {
        isPressed = true;
        Send(SendMessageOnDownMethodName);
    }

    /// <summary>Up, then release, then click if the item was down.</summary>
    public void SimulateUp()
    {
        bool wasDown = isPressed;
        isPressed = false;
        Send(SendMessageOnUpMethodName);
        Send(SendMessageOnReleaseMethodName);
        if (wasDown) Send(SendMessageOnClickMethodName);
    }

    public void SimulateClick()
    {
        SimulateDown();
        SimulateUp();
    }

    void Send(string method)
    {
        if (string.IsNullOrEmpty(method)) return;
        GameObject target = sendMessageTarget != null ? sendMessageTarget : gameObject;
        target.SendMessage(method, this, SendMessageOptions.RequireReceiver);
    }
}

/// <summary>A placeholder clip: it lasts frameCount / fps seconds.</summary>
[Serializable]
public class tk2dSpriteAnimationClip
{
    public enum WrapMode { Loop, Once }

    public string name = "";
    public int frameCount = 1;
    public float fps = 30f;
    public WrapMode wrapMode = WrapMode.Once;

    public float Duration { get { return fps > 0 ? frameCount / fps : 0; } }
}

/// <summary>The clip library an animator plays from.</summary>
[Serializable]
public class tk2dSpriteAnimation
{
    public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

    public tk2dSpriteAnimationClip GetClipByName(string name)
    {
        return Array.Find(clips, c => c.name == name);
    }
}

/// <summary>Plays clips on (scaled) time; a Once clip stops at its end and raises AnimationCompleted.</summary>
public class tk2dSpriteAnimator : MonoBehaviour
{
    public tk2dSpriteAnimation Library;
    public int DefaultClipId;
    public bool playAutomatically;

    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

    tk2dSpriteAnimationClip currentClip;
    float clipTime;
    bool playing;

    public tk2dSpriteAnimationClip CurrentClip { get { return currentClip; } }
    public bool Playing { get { return playing; } }

    void Start()
    {
        if (playAutomatically && Library != null && DefaultClipId >= 0 && DefaultClipId < Library.clips.Length)
            Play(Library.clips[DefaultClipId]);
    }

    public void Play(string name)
    {
        tk2dSpriteAnimationClip clip = Library != null ? Library.GetClipByName(name) : null;
        if (clip == null)
        {
            Debug.LogWarning("Unable to find clip named '" + name + "' in library");
            return;
        }
        Play(clip);
    }

    public void Play(tk2dSpriteAnimationClip clip)
    {
        currentClip = clip;
        clipTime = 0;
        playing = true;
    }

    public void Stop()
    {
        playing = false;
    }

    void Update()
    {
        if (!playing) return;
        clipTime += Time.deltaTime;
        if (currentClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once && clipTime >= currentClip.Duration)
        {
            playing = false;
            if (AnimationCompleted != null) AnimationCompleted(this, currentClip);
        }
    }
}
