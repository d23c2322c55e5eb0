/*
 * A keyframe holding time, position, scale, rotation and alpha, plus a frame-to-seconds
 * conversion.
 */
using UnityEngine;

public class PrologueKeyFrame
{
    public float _time;
    public Vector2 _pos;
    public Vector2 _scale;
    public float _rot;
    public float _alpha;

    public PrologueKeyFrame(float time, Vector2 pos, Vector2 scale, float rot, float alpha)
    {
        _time = time;
        _pos = pos;
        _scale = scale;
        _rot = rot;
        _alpha = alpha;
    }

    public static float frame_to_duration(int x)
    {
        // Frames are 1-based at 0.03 each: frame 1 gives 0 and frame 11 gives 0.3.
        return 0.03f * (x - 1);
    }
}
