/*
 * Darkens the whole UI with a black sprite except for one rectangle, which a white sprite from a
 * separately loaded atlas marks, and fences the area around that rectangle with four collision
 * boxes. The constructor builds all six objects on the front layer, and Destroy removes them
 * together with the atlas object instantiated for the stencil. Each instance therefore owns its
 * own atlas copy, which goes away only through Destroy.
 */
using System;
using UnityEngine;

public class StencilMask
{
	private GameObject m_objMask;

	private GameObject m_objStencil;

	private GameObject[] m_objCollision;

	public StencilMask(UILayer layer, RECTS16 rectStencil)
	{
		// Four bands around the stencil: one above it, one below it, and one each to its left and
		// right across the stencil's own rows. For an image 640 wide and a stencil at (100,200)
		// sized 300x150, the top band is (0,0,640,200), the left band (0,200,100,150) and the
		// right band (400,200,240,150).
		RECTS16[] array = new RECTS16[]
		{
			new RECTS16((short)0, (short)0, (short)UIManager.Instance.ImageWidth, rectStencil.y),
			new RECTS16((short)0, (short)(rectStencil.y + rectStencil.h), (short)UIManager.Instance.ImageWidth, (short)(UIManager.Instance.ImageHeight - rectStencil.y + rectStencil.h)),
			new RECTS16((short)0, rectStencil.y, rectStencil.x, rectStencil.h),
			new RECTS16((short)(rectStencil.x + rectStencil.w), rectStencil.y, (short)(UIManager.Instance.ImageWidth - (rectStencil.x + rectStencil.w)), rectStencil.h)
		};
		this.m_objCollision = new GameObject[array.Length];
		for (int i = 0; i < array.Length; i++)
		{
			UILayoutCollisionBox uILayoutCollisionBox = new UILayoutCollisionBox(UILayer.LAYER_FRONT, (int)array[i].x, (int)array[i].y, (int)array[i].w, (int)array[i].h);
			uILayoutCollisionBox.uiPivot = UIWidget.Pivot.TopLeft;
			uILayoutCollisionBox.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
			this.m_objCollision[i] = UIManager.Instance.CreateCollisionBox(uILayoutCollisionBox, null);
			this.m_objCollision[i].name = "Collision";
		}
		UIAtlas commonAtlas = AtlasManager.Instance.GetCommonAtlas();
		// Oversized by 5 pixels past every edge of the image area, so the black sprite covers the
		// full screen.
		UILayoutSprite uILayoutSprite = new UILayoutSprite(UILayer.LAYER_FRONT, "fadeMask", -5, -5, UIManager.Instance.ImageWidth + 10, UIManager.Instance.ImageHeight + 10, false);
		uILayoutSprite.uiPivot = UIWidget.Pivot.TopLeft;
		uILayoutSprite.uiAtlas = commonAtlas;
		this.m_objMask = UIManager.Instance.CreateSprite(uILayoutSprite, null, UISprite.Type.Simple);
		UISprite component = this.m_objMask.GetComponent<UISprite>();
		component.color = Color.black;
		component.alpha = UIManager.Instance.DisableMaskAlpha;
		this.m_objMask.transform.localPosition = new Vector3(this.m_objMask.transform.localPosition.x, this.m_objMask.transform.localPosition.y, 0.1f);
		// The stencil's atlas comes from a fresh instance of this prefab, which Destroy later
		// finds again through the stencil sprite's atlas reference.
		GameObject original = Resources.Load("common/CommonMask", typeof(GameObject)) as GameObject;
		GameObject gameObject = UnityEngine.Object.Instantiate(original) as GameObject;
		UIAtlas component2 = gameObject.GetComponent<UIAtlas>();
		UILayoutSprite uILayoutSprite2 = new UILayoutSprite(UILayer.LAYER_FRONT, "fadeMask", (int)rectStencil.x, (int)rectStencil.y, (int)rectStencil.w, (int)rectStencil.h, false);
		uILayoutSprite2.uiPivot = UIWidget.Pivot.TopLeft;
		uILayoutSprite2.uiAtlas = component2;
		this.m_objStencil = UIManager.Instance.CreateSprite(uILayoutSprite2, null, UISprite.Type.Simple);
		UISprite component3 = this.m_objStencil.GetComponent<UISprite>();
		component3.color = Color.white;
		component3.alpha = 1f;
		// The stencil sprite is kept exactly one depth step below the mask sprite.
		component3.depth = component.depth - 1;
	}

	public void Destroy()
	{
		// Each field is set to null once its objects are gone, so a second call does nothing.
		if (this.m_objCollision != null)
		{
			for (int i = 0; i < this.m_objCollision.Length; i++)
			{
				if (this.m_objCollision[i] != null)
				{
					UnityEngine.Object.Destroy(this.m_objCollision[i]);
				}
			}
			this.m_objCollision = null;
		}
		if (this.m_objMask != null)
		{
			UnityEngine.Object.Destroy(this.m_objMask);
		}
		if (this.m_objStencil != null)
		{
			UISprite sprite = this.m_objStencil.GetComponent<UISprite>();
			if (sprite != null && sprite.atlas != null)
			{
				UnityEngine.Object.Destroy(sprite.atlas.gameObject);
			}
			UnityEngine.Object.Destroy(this.m_objStencil);
		}
		this.m_objMask = null;
		this.m_objStencil = null;
	}
}
