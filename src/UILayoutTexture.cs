/*
 * Layout description of a texture area, registered as UI_TEXTURE with SCALE_ROOT and always with a
 * position and size. It holds the texture and the UV rectangle to draw from it.
 */
using UnityEngine;

public class UILayoutTexture : UILayoutBase {
	#region member variables
	private Texture			_texture2d	= null;
	/// <summary>
	/// The whole-texture rectangle is only the initialiser, since both constructors overwrite it
	/// with the caller's rectangle.
	/// </summary>
	private Rect			_uvRect		= new Rect(0f, 0f, 1f, 1f);
	#endregion

	#region constructors
	public	UILayoutTexture(UILayer lyr, Texture _tex, int x, int y, int w, int h, Rect _uv)
			: base(lyr, UIType.UI_TEXTURE, ScaleType.SCALE_ROOT, x, y, w, h, false) {
		_texture2d	= _tex;
		_uvRect		= _uv;
	}
	public	UILayoutTexture(UILayer lyr, Texture _tex, RECTS16 rect, Rect _uv)
			: base(lyr, UIType.UI_TEXTURE, ScaleType.SCALE_ROOT, (int)rect.x, (int)rect.y, (int)rect.w, (int)rect.h, false) {
		_texture2d	= _tex;
		_uvRect		= _uv;
	}
	#endregion
	
	#region public methods
	public Texture texture {
		get {
			return _texture2d;
		}
	}
	
	public Rect uvRect {
		get {
			return _uvRect;
		}
	}
	#endregion
}
