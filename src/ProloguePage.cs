/*
 * Shows one prologue page as a stack of text lines, each a KeyFrameSpriteBase sprite driven by its
 * own keyframe list. The static CreatePage picks one of five hard-coded page layouts by index,
 * builds that page's keyframe lists and sprite names, and hands them to Create, which builds the
 * sprites and stores the finish callback. After that the owner calls StartPageAnime once,
 * UpdatePage every frame, and isEnd to poll. SkipPageAnime and FinishPageAnime also act on every
 * line. Create must come first, because text stays null until it runs and the other methods loop
 * over it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProloguePage : MonoBehaviour {
	/// <summary>
	/// Every line shares this left x; textY is the y of the first row, and lower rows add
	/// textOffset.
	/// </summary>
	private const float textX = 62.0f;
	private const float textY = 328.0f;
	/// <summary>
	/// Value that each line's last keyframe argument rises to at the end of its fade and then holds
	/// until frame 119.
	/// </summary>
	private const float textAlpha = 1.0f;
	/// <summary>
	/// Row step: row k sits at textY + textOffset*k, e.g. row 3 at 328 + 44*3 = 460.
	/// </summary>
	private const int textOffset = 44;

	/// <summary>
	/// Called with no arguments by FinishPageAnime once every line has been told to finish.
	/// </summary>
	public delegate void StartToFadeout();
	/// <summary>
	/// Line count for this page, set by Create; it sizes text and bounds the loop in CreateTexts.
	/// </summary>
	private int textNum;
	/// <summary>
	/// One sprite per line, with index i matching textList[i] and spriteNames[i]; null until Create
	/// runs.
	/// </summary>
	private KeyFrameSpriteBase[] text;
	/// <summary>
	/// Set once per StartPageAnime from Time.time and passed unchanged to every sprite.
	/// </summary>
	private float startTime;
	/// <summary>
	/// May be null; FinishPageAnime checks before invoking it.
	/// </summary>
	private StartToFadeout finishCallback;

	/// <summary>
	/// The sprites are built before the callback is stored. textList and spriteNames each need at
	/// least _textNum entries, or CreateTexts throws IndexOutOfRangeException. A second call
	/// replaces the text array, and this page then tracks only the new sprites.
	/// </summary>
	public void Create(List<PrologueKeyFrame>[] textList, string[] spriteNames, int _textNum, StartToFadeout callBack)
	{
		textNum = _textNum;
		text = new KeyFrameSpriteBase[textNum];

		CreateTexts(textList, spriteNames);

		finishCallback = callBack;
	}

	/// <summary>
	/// Pairs the i-th keyframe list with the i-th sprite name; every line gets the same 416 and 46
	/// arguments.
	/// </summary>
	void CreateTexts(List<PrologueKeyFrame>[] textList, string[] spriteNames)
	{
		for(int i = 0; i < textNum; ++i)
		{
			text[i] = new KeyFrameSpriteBase(textList[i], spriteNames[i], 416, 46);
		}
	}

	/// <summary>
	/// A single timestamp goes to all lines, so the staggered appearance of the rows comes only
	/// from their keyframe times, not from different start times.
	/// </summary>
	public void StartPageAnime()
	{
		startTime = Time.time;

		foreach(KeyFrameSpriteBase txt in text)
		{
			txt.StartAnime(startTime);
		}
	}

	/// <summary>
	/// The sprites are finished first and the callback runs after, so anything the callback does
	/// sees every line already finished.
	/// </summary>
	public void FinishPageAnime()
	{
		foreach(KeyFrameSpriteBase txt in text)
		{
			txt.FinishAnime();
		}

		if(finishCallback != null)
			finishCallback();
	}

	/// <summary>
	/// Unlike FinishPageAnime this fires no callback; a caller that needs it must still call
	/// FinishPageAnime afterwards.
	/// </summary>
	public void SkipPageAnime()
	{
		foreach(KeyFrameSpriteBase txt in text)
			txt.skipAnime();
	}
	
	/// <summary>
	/// ProloguePage has no Update method of its own, so its sprites advance only when the owner
	/// calls this each frame.
	/// </summary>
	public void UpdatePage()
	{
		foreach(KeyFrameSpriteBase txt in text)
			txt.Update();
	}

	/// <summary>
	/// Returns false at the first line that has not ended, so true needs every line ended; a page
	/// with zero lines returns true at once.
	/// </summary>
	public bool isEnd()
	{
		foreach(KeyFrameSpriteBase txt in text)
		{
			if(!txt.isEnd()) return false;
		}
		return true;
	}

	/// <summary>
	/// Adds the same 0.5 to every converted frame, which shifts a page's whole timeline without
	/// changing the gaps. For example, frames 1 and 30 become frame_to_duration(1)+0.5 and
	/// frame_to_duration(30)+0.5.
	/// </summary>
	static float frame_to_duration_page(int frame)
	{
		return PrologueKeyFrame.frame_to_duration(frame) + 0.5f;
	}

	/// <summary>
	/// Builds seven rows with four keyframes each: frame 0 and a start frame with the last argument
	/// at 0, a frame 29 later at textAlpha, and frame 119 still at textAlpha. Start frames step by
	/// 6 (1, 7, 13, 19, 25, 31, 37), so row k starts at 1+6k and reaches textAlpha at 30+6k. Only y
	/// (textY + textOffset*k) and those two frames differ between rows; the Vector2(100,100) and
	/// the fourth argument of 0 never change.
	/// </summary>
	static void CreateTextList1(ref List<PrologueKeyFrame>[] textList)
	{
		textList[0] = new List<PrologueKeyFrame>();
		// The frame-0 and frame-1 keys both hold 0, so row 0 stays at 0 until frame 1.
		textList[0].Add(new PrologueKeyFrame(frame_to_duration_page(0),	//0
											 new Vector2(textX, textY), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[0].Add(new PrologueKeyFrame(frame_to_duration_page(1),
											 new Vector2(textX, textY),
											 new Vector2(100,100), 0.0f, 0.0f));
		// Frame 30 is 29 frames after frame 1, the same span every row uses from its start key to
		// its textAlpha key.
		textList[0].Add(new PrologueKeyFrame(frame_to_duration_page(30),
											 new Vector2(textX, textY), 
											 new Vector2(100,100), 0.0f, textAlpha));
		// Every row ends on frame 119 at textAlpha, so all lines of a page end together whatever
		// their start frame.
		textList[0].Add(new PrologueKeyFrame(frame_to_duration_page(119), 
											 new Vector2(textX, textY), 
											 new Vector2(100,100), 0.0f, textAlpha));//119

		textList[1] = new List<PrologueKeyFrame>();
		// Row 1 is one textOffset lower (y 372) and starts 6 frames later than row 0: 7 to 36.
		textList[1].Add(new PrologueKeyFrame(frame_to_duration_page(0),//0
											 new Vector2(textX, textY + textOffset), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[1].Add(new PrologueKeyFrame(frame_to_duration_page(7),
											 new Vector2(textX, textY + textOffset), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[1].Add(new PrologueKeyFrame(frame_to_duration_page(36), 
											 new Vector2(textX, textY + textOffset), 
											 new Vector2(100,100), 0.0f, textAlpha));
		textList[1].Add(new PrologueKeyFrame(frame_to_duration_page(119),//119
											 new Vector2(textX, textY + textOffset), 
											 new Vector2(100,100), 0.0f, textAlpha));

		textList[2] = new List<PrologueKeyFrame>();
		// Row 2: y 328 + 88 = 416, frames 13 to 42.
		textList[2].Add(new PrologueKeyFrame(frame_to_duration_page(0),//0
											 new Vector2(textX, textY + textOffset*2), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[2].Add(new PrologueKeyFrame(frame_to_duration_page(13), 
											 new Vector2(textX, textY + textOffset*2), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[2].Add(new PrologueKeyFrame(frame_to_duration_page(42), 
											 new Vector2(textX, textY + textOffset*2), 
											 new Vector2(100,100), 0.0f, textAlpha));
		textList[2].Add(new PrologueKeyFrame(frame_to_duration_page(119),//119
											 new Vector2(textX, textY + textOffset*2), 
											 new Vector2(100,100), 0.0f, textAlpha));

		textList[3] = new List<PrologueKeyFrame>();
		// Row 3: y 460, frames 19 to 48.
		textList[3].Add(new PrologueKeyFrame(frame_to_duration_page(0),//0
											 new Vector2(textX, textY + textOffset*3), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[3].Add(new PrologueKeyFrame(frame_to_duration_page(19),
											 new Vector2(textX, textY + textOffset*3), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[3].Add(new PrologueKeyFrame(frame_to_duration_page(48),
											 new Vector2(textX, textY + textOffset*3), 
											 new Vector2(100,100), 0.0f, textAlpha));
		textList[3].Add(new PrologueKeyFrame(frame_to_duration_page(119),//119
											 new Vector2(textX, textY + textOffset*3), 
											 new Vector2(100,100), 0.0f, textAlpha));

		textList[4] = new List<PrologueKeyFrame>();
		// Row 4: y 504, frames 25 to 54.
		textList[4].Add(new PrologueKeyFrame(frame_to_duration_page(0),//0
											 new Vector2(textX, textY + textOffset*4), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[4].Add(new PrologueKeyFrame(frame_to_duration_page(25),
											 new Vector2(textX, textY + textOffset*4), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[4].Add(new PrologueKeyFrame(frame_to_duration_page(54), 
											 new Vector2(textX, textY + textOffset*4), 
											 new Vector2(100,100), 0.0f, textAlpha));
		textList[4].Add(new PrologueKeyFrame(frame_to_duration_page(119),//119
											 new Vector2(textX, textY + textOffset*4), 
											 new Vector2(100,100), 0.0f, textAlpha));

		textList[5] = new List<PrologueKeyFrame>();
		// Row 5: y 548, frames 31 to 60.
		textList[5].Add(new PrologueKeyFrame(frame_to_duration_page(0),//0
											 new Vector2(textX, textY + textOffset*5), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[5].Add(new PrologueKeyFrame(frame_to_duration_page(31),
											 new Vector2(textX, textY + textOffset*5), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[5].Add(new PrologueKeyFrame(frame_to_duration_page(60), 
											 new Vector2(textX, textY + textOffset*5), 
											 new Vector2(100,100), 0.0f, textAlpha));
		textList[5].Add(new PrologueKeyFrame(frame_to_duration_page(119),//119
											 new Vector2(textX, textY + textOffset*5), 
											 new Vector2(100,100), 0.0f, textAlpha));

		textList[6] = new List<PrologueKeyFrame>();
		// Row 6 is the last row: y 328 + 44*6 = 592, frames 37 to 66, which still leaves a hold
		// until 119.
		textList[6].Add(new PrologueKeyFrame(frame_to_duration_page(0),//0
											 new Vector2(textX, textY + textOffset*6), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[6].Add(new PrologueKeyFrame(frame_to_duration_page(37), 
											 new Vector2(textX, textY + textOffset*6), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[6].Add(new PrologueKeyFrame(frame_to_duration_page(66),
											 new Vector2(textX, textY + textOffset*6), 
											 new Vector2(100,100), 0.0f, textAlpha));
		textList[6].Add(new PrologueKeyFrame(frame_to_duration_page(119),//119
											 new Vector2(textX, textY + textOffset*6), 
											 new Vector2(100,100), 0.0f, textAlpha));
	}

	/// <summary>
	/// Unity's bool conversion of page1 is false for a null or destroyed component, and then
	/// nothing is built. The array size 7, the seven sprite names and the count 7 passed to Create
	/// must agree, because Create indexes all three up to that count.
	/// </summary>
	static void CreatePage1(ref ProloguePage page1, StartToFadeout callBack)
	{
		if(page1)
		{
			List<PrologueKeyFrame>[] textList1 = new List<PrologueKeyFrame>[7];
			CreateTextList1(ref textList1);
			string[] spriteName = new string[]{
				"tut_prt_text_00",
				"tut_prt_text_01",
				"tut_prt_text_02",
				"tut_prt_text_03",
				"tut_prt_text_04",
				"tut_prt_text_05",
				"tut_prt_text_06"
			};

			page1.Create(textList1, spriteName, 7, callBack);
		}
	}

	/// <summary>
	/// Six rows with the same keyframes as rows 0 to 5 of CreateTextList1; only the sprite names
	/// that CreatePage2 passes differ.
	/// </summary>
	static void CreateTextList2(ref List<PrologueKeyFrame>[] textList)
	{
		textList[0] = new List<PrologueKeyFrame>();
		textList[0].Add(new PrologueKeyFrame(frame_to_duration_page(0),	//0
											 new Vector2(textX, textY), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[0].Add(new PrologueKeyFrame(frame_to_duration_page(1),
											 new Vector2(textX, textY),
											 new Vector2(100,100), 0.0f, 0.0f));
		// Same rise as page 1's row 0: 0 held to frame 1, textAlpha reached at 30.
		textList[0].Add(new PrologueKeyFrame(frame_to_duration_page(30),
											 new Vector2(textX, textY), 
											 new Vector2(100,100), 0.0f, textAlpha));
		textList[0].Add(new PrologueKeyFrame(frame_to_duration_page(119), 
											 new Vector2(textX, textY), 
											 new Vector2(100,100), 0.0f, textAlpha));//119
		
		textList[1] = new List<PrologueKeyFrame>();
		textList[1].Add(new PrologueKeyFrame(frame_to_duration_page(0),//0
											 new Vector2(textX, textY + textOffset), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[1].Add(new PrologueKeyFrame(frame_to_duration_page(7),
											 new Vector2(textX, textY + textOffset), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[1].Add(new PrologueKeyFrame(frame_to_duration_page(36), 
											 new Vector2(textX, textY + textOffset), 
											 new Vector2(100,100), 0.0f, textAlpha));
		textList[1].Add(new PrologueKeyFrame(frame_to_duration_page(119),//119
											 new Vector2(textX, textY + textOffset), 
											 new Vector2(100,100), 0.0f, textAlpha));
		
		textList[2] = new List<PrologueKeyFrame>();
		textList[2].Add(new PrologueKeyFrame(frame_to_duration_page(0),//0
											 new Vector2(textX, textY + textOffset*2), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[2].Add(new PrologueKeyFrame(frame_to_duration_page(13), 
											 new Vector2(textX, textY + textOffset*2), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[2].Add(new PrologueKeyFrame(frame_to_duration_page(42), 
											 new Vector2(textX, textY + textOffset*2), 
											 new Vector2(100,100), 0.0f, textAlpha));
		textList[2].Add(new PrologueKeyFrame(frame_to_duration_page(119),//119
											 new Vector2(textX, textY + textOffset*2), 
											 new Vector2(100,100), 0.0f, textAlpha));
		
		textList[3] = new List<PrologueKeyFrame>();
		textList[3].Add(new PrologueKeyFrame(frame_to_duration_page(0),//0
											 new Vector2(textX, textY + textOffset*3), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[3].Add(new PrologueKeyFrame(frame_to_duration_page(19),
											 new Vector2(textX, textY + textOffset*3), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[3].Add(new PrologueKeyFrame(frame_to_duration_page(48),
											 new Vector2(textX, textY + textOffset*3), 
											 new Vector2(100,100), 0.0f, textAlpha));
		textList[3].Add(new PrologueKeyFrame(frame_to_duration_page(119),//119
											 new Vector2(textX, textY + textOffset*3), 
											 new Vector2(100,100), 0.0f, textAlpha));
		
		textList[4] = new List<PrologueKeyFrame>();
		textList[4].Add(new PrologueKeyFrame(frame_to_duration_page(0),//0
											 new Vector2(textX, textY + textOffset*4), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[4].Add(new PrologueKeyFrame(frame_to_duration_page(25),
											 new Vector2(textX, textY + textOffset*4), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[4].Add(new PrologueKeyFrame(frame_to_duration_page(54), 
											 new Vector2(textX, textY + textOffset*4), 
											 new Vector2(100,100), 0.0f, textAlpha));
		textList[4].Add(new PrologueKeyFrame(frame_to_duration_page(119),//119
											 new Vector2(textX, textY + textOffset*4), 
											 new Vector2(100,100), 0.0f, textAlpha));
		
		// Row 5 (y 548, frames 31 to 60) is the last row on this page.
		textList[5] = new List<PrologueKeyFrame>();
		textList[5].Add(new PrologueKeyFrame(frame_to_duration_page(0),//0
											 new Vector2(textX, textY + textOffset*5), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[5].Add(new PrologueKeyFrame(frame_to_duration_page(31),
											 new Vector2(textX, textY + textOffset*5), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[5].Add(new PrologueKeyFrame(frame_to_duration_page(60), 
											 new Vector2(textX, textY + textOffset*5), 
											 new Vector2(100,100), 0.0f, textAlpha));
		textList[5].Add(new PrologueKeyFrame(frame_to_duration_page(119),//119
											 new Vector2(textX, textY + textOffset*5), 
											 new Vector2(100,100), 0.0f, textAlpha));
	}
	
	/// <summary>
	/// Same guard and flow as CreatePage1, with six keyframe lists, six sprite names and a count of
	/// 6.
	/// </summary>
	static void CreatePage2(ref ProloguePage page2, StartToFadeout callBack)
	{
		if(page2)
		{
			List<PrologueKeyFrame>[] textList2 = new List<PrologueKeyFrame>[6];
			CreateTextList2(ref textList2);
			string[] spriteName = new string[]{
				"tut_prt_text_07",
				"tut_prt_text_08",
				"tut_prt_text_09",
				"tut_prt_text_10",
				"tut_prt_text_11",
				"tut_prt_text_12"
			};
			
			page2.Create(textList2, spriteName, 6, callBack);
		}
	}

	/// <summary>
	/// Five rows matching rows 0 to 4 of CreateTextList1: y from 328 to 504, starts at 1, 7, 13,
	/// 19, 25.
	/// </summary>
	static void CreateTextList3(ref List<PrologueKeyFrame>[] textList)
	{
		textList[0] = new List<PrologueKeyFrame>();
		textList[0].Add(new PrologueKeyFrame(frame_to_duration_page(0),	//0
											 new Vector2(textX, textY), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[0].Add(new PrologueKeyFrame(frame_to_duration_page(1),
											 new Vector2(textX, textY),
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[0].Add(new PrologueKeyFrame(frame_to_duration_page(30),
											 new Vector2(textX, textY), 
											 new Vector2(100,100), 0.0f, textAlpha));
		textList[0].Add(new PrologueKeyFrame(frame_to_duration_page(119), 
											 new Vector2(textX, textY), 
											 new Vector2(100,100), 0.0f, textAlpha));//119
		
		textList[1] = new List<PrologueKeyFrame>();
		textList[1].Add(new PrologueKeyFrame(frame_to_duration_page(0),//0
											 new Vector2(textX, textY + textOffset), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[1].Add(new PrologueKeyFrame(frame_to_duration_page(7),
											 new Vector2(textX, textY + textOffset), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[1].Add(new PrologueKeyFrame(frame_to_duration_page(36), 
											 new Vector2(textX, textY + textOffset), 
											 new Vector2(100,100), 0.0f, textAlpha));
		textList[1].Add(new PrologueKeyFrame(frame_to_duration_page(119),//119
											 new Vector2(textX, textY + textOffset), 
											 new Vector2(100,100), 0.0f, textAlpha));
		
		textList[2] = new List<PrologueKeyFrame>();
		textList[2].Add(new PrologueKeyFrame(frame_to_duration_page(0),//0
											 new Vector2(textX, textY + textOffset*2), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[2].Add(new PrologueKeyFrame(frame_to_duration_page(13), 
											 new Vector2(textX, textY + textOffset*2), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[2].Add(new PrologueKeyFrame(frame_to_duration_page(42), 
											 new Vector2(textX, textY + textOffset*2), 
											 new Vector2(100,100), 0.0f, textAlpha));
		textList[2].Add(new PrologueKeyFrame(frame_to_duration_page(119),//119
											 new Vector2(textX, textY + textOffset*2), 
											 new Vector2(100,100), 0.0f, textAlpha));
		
		textList[3] = new List<PrologueKeyFrame>();
		textList[3].Add(new PrologueKeyFrame(frame_to_duration_page(0),//0
											 new Vector2(textX, textY + textOffset*3), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[3].Add(new PrologueKeyFrame(frame_to_duration_page(19),
											 new Vector2(textX, textY + textOffset*3), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[3].Add(new PrologueKeyFrame(frame_to_duration_page(48),
											 new Vector2(textX, textY + textOffset*3), 
											 new Vector2(100,100), 0.0f, textAlpha));
		textList[3].Add(new PrologueKeyFrame(frame_to_duration_page(119),//119
											 new Vector2(textX, textY + textOffset*3), 
											 new Vector2(100,100), 0.0f, textAlpha));
		
		// Row 4 is the lowest row here (y 504), rising from frame 25 to 54.
		textList[4] = new List<PrologueKeyFrame>();
		textList[4].Add(new PrologueKeyFrame(frame_to_duration_page(0),//0
											 new Vector2(textX, textY + textOffset*4), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[4].Add(new PrologueKeyFrame(frame_to_duration_page(25),
											 new Vector2(textX, textY + textOffset*4), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[4].Add(new PrologueKeyFrame(frame_to_duration_page(54), 
											 new Vector2(textX, textY + textOffset*4), 
											 new Vector2(100,100), 0.0f, textAlpha));
		textList[4].Add(new PrologueKeyFrame(frame_to_duration_page(119),//119
											 new Vector2(textX, textY + textOffset*4), 
											 new Vector2(100,100), 0.0f, textAlpha));
	}

	/// <summary>
	/// Same flow with a count of 5; the array size, the name list and the count passed to Create
	/// must all stay 5 together.
	/// </summary>
	static void CreatePage3(ref ProloguePage page3, StartToFadeout callBack)
	{
		if(page3)
		{
			List<PrologueKeyFrame>[] textList3 = new List<PrologueKeyFrame>[5];
			CreateTextList3(ref textList3);
			string[] spriteName = new string[]{
				"tut_prt_text_13",
				"tut_prt_text_14",
				"tut_prt_text_15",
				"tut_prt_text_16",
				"tut_prt_text_17"
			};
			
			page3.Create(textList3, spriteName, 5, callBack);
		}
	}


	/// <summary>
	/// Five rows, keyframe for keyframe the same as CreateTextList3.
	/// </summary>
	static void CreateTextList4(ref List<PrologueKeyFrame>[] textList)
	{
		textList[0] = new List<PrologueKeyFrame>();
		textList[0].Add(new PrologueKeyFrame(frame_to_duration_page(0),	//0
											 new Vector2(textX, textY), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[0].Add(new PrologueKeyFrame(frame_to_duration_page(1),
											 new Vector2(textX, textY),
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[0].Add(new PrologueKeyFrame(frame_to_duration_page(30),
											 new Vector2(textX, textY), 
											 new Vector2(100,100), 0.0f, textAlpha));
		textList[0].Add(new PrologueKeyFrame(frame_to_duration_page(119), 
											 new Vector2(textX, textY), 
											 new Vector2(100,100), 0.0f, textAlpha));//119
		
		textList[1] = new List<PrologueKeyFrame>();
		textList[1].Add(new PrologueKeyFrame(frame_to_duration_page(0),//0
											 new Vector2(textX, textY + textOffset), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[1].Add(new PrologueKeyFrame(frame_to_duration_page(7),
											 new Vector2(textX, textY + textOffset), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[1].Add(new PrologueKeyFrame(frame_to_duration_page(36), 
											 new Vector2(textX, textY + textOffset), 
											 new Vector2(100,100), 0.0f, textAlpha));
		textList[1].Add(new PrologueKeyFrame(frame_to_duration_page(119),//119
											 new Vector2(textX, textY + textOffset), 
											 new Vector2(100,100), 0.0f, textAlpha));
		
		textList[2] = new List<PrologueKeyFrame>();
		textList[2].Add(new PrologueKeyFrame(frame_to_duration_page(0),//0
											 new Vector2(textX, textY + textOffset*2), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[2].Add(new PrologueKeyFrame(frame_to_duration_page(13), 
											 new Vector2(textX, textY + textOffset*2), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[2].Add(new PrologueKeyFrame(frame_to_duration_page(42), 
											 new Vector2(textX, textY + textOffset*2), 
											 new Vector2(100,100), 0.0f, textAlpha));
		textList[2].Add(new PrologueKeyFrame(frame_to_duration_page(119),//119
											 new Vector2(textX, textY + textOffset*2), 
											 new Vector2(100,100), 0.0f, textAlpha));
		
		textList[3] = new List<PrologueKeyFrame>();
		textList[3].Add(new PrologueKeyFrame(frame_to_duration_page(0),//0
											 new Vector2(textX, textY + textOffset*3), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[3].Add(new PrologueKeyFrame(frame_to_duration_page(19),
											 new Vector2(textX, textY + textOffset*3), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[3].Add(new PrologueKeyFrame(frame_to_duration_page(48),
											 new Vector2(textX, textY + textOffset*3), 
											 new Vector2(100,100), 0.0f, textAlpha));
		textList[3].Add(new PrologueKeyFrame(frame_to_duration_page(119),//119
											 new Vector2(textX, textY + textOffset*3), 
											 new Vector2(100,100), 0.0f, textAlpha));
		
		// Last row of page 4: y 504, frames 25 to 54, then held until 119.
		textList[4] = new List<PrologueKeyFrame>();
		textList[4].Add(new PrologueKeyFrame(frame_to_duration_page(0),//0
											 new Vector2(textX, textY + textOffset*4), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[4].Add(new PrologueKeyFrame(frame_to_duration_page(25),
											 new Vector2(textX, textY + textOffset*4), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[4].Add(new PrologueKeyFrame(frame_to_duration_page(54), 
											 new Vector2(textX, textY + textOffset*4), 
											 new Vector2(100,100), 0.0f, textAlpha));
		textList[4].Add(new PrologueKeyFrame(frame_to_duration_page(119),//119
											 new Vector2(textX, textY + textOffset*4), 
											 new Vector2(100,100), 0.0f, textAlpha));
	}
	
	/// <summary>
	/// Same flow as CreatePage3, with the next five sprite names.
	/// </summary>
	static void CreatePage4(ref ProloguePage page4, StartToFadeout callBack)
	{
		if(page4)
		{
			List<PrologueKeyFrame>[] textList4 = new List<PrologueKeyFrame>[5];
			CreateTextList4(ref textList4);
			string[] spriteName = new string[]{
				"tut_prt_text_18",
				"tut_prt_text_19",
				"tut_prt_text_20",
				"tut_prt_text_21",
				"tut_prt_text_22"
			};
			
			page4.Create(textList4, spriteName, 5, callBack);
		}
	}

	/// <summary>
	/// Only three lines, placed in rows 0, 2 and 3 with those rows' timings. Row 1's slot (y 372)
	/// stays blank, and the second line starts 12 frames after the first (1 then 13) instead of 6.
	/// </summary>
	static void CreateTextList5(ref List<PrologueKeyFrame>[] textList)
	{
		textList[0] = new List<PrologueKeyFrame>();
		textList[0].Add(new PrologueKeyFrame(frame_to_duration_page(0),	//0
											 new Vector2(textX, textY), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[0].Add(new PrologueKeyFrame(frame_to_duration_page(1),
											 new Vector2(textX, textY),
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[0].Add(new PrologueKeyFrame(frame_to_duration_page(30),
											 new Vector2(textX, textY), 
											 new Vector2(100,100), 0.0f, textAlpha));
		textList[0].Add(new PrologueKeyFrame(frame_to_duration_page(119), 
											 new Vector2(textX, textY), 
											 new Vector2(100,100), 0.0f, textAlpha));//119
		
		textList[1] = new List<PrologueKeyFrame>();
		// Uses textOffset*2 and the row-2 frames 13 and 42, not the row-1 values, which leaves the
		// gap row.
		textList[1].Add(new PrologueKeyFrame(frame_to_duration_page(0),//0
											 new Vector2(textX, textY + textOffset*2), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[1].Add(new PrologueKeyFrame(frame_to_duration_page(13), 
											 new Vector2(textX, textY + textOffset*2), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[1].Add(new PrologueKeyFrame(frame_to_duration_page(42), 
											 new Vector2(textX, textY + textOffset*2), 
											 new Vector2(100,100), 0.0f, textAlpha));
		textList[1].Add(new PrologueKeyFrame(frame_to_duration_page(119),//119
											 new Vector2(textX, textY + textOffset*2), 
											 new Vector2(100,100), 0.0f, textAlpha));
		
		textList[2] = new List<PrologueKeyFrame>();
		// Third line: row 3 position (y 460) and timing (19 to 48).
		textList[2].Add(new PrologueKeyFrame(frame_to_duration_page(0),//0
											 new Vector2(textX, textY + textOffset*3), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[2].Add(new PrologueKeyFrame(frame_to_duration_page(19),
											 new Vector2(textX, textY + textOffset*3), 
											 new Vector2(100,100), 0.0f, 0.0f));
		textList[2].Add(new PrologueKeyFrame(frame_to_duration_page(48), 
											 new Vector2(textX, textY + textOffset*3), 
											 new Vector2(100,100), 0.0f, textAlpha));
		textList[2].Add(new PrologueKeyFrame(frame_to_duration_page(119),//119
											 new Vector2(textX, textY + textOffset*3), 
											 new Vector2(100,100), 0.0f, textAlpha));
	}
	
	/// <summary>
	/// The array size 3, the three names and the count 3 must agree, because Create and CreateTexts
	/// index up to that count.
	/// </summary>
	static void CreatePage5(ref ProloguePage page5, StartToFadeout callBack)
	{
		if(page5)
		{
			List<PrologueKeyFrame>[] textList5 = new List<PrologueKeyFrame>[3];
			CreateTextList5(ref textList5);
			string[] spriteName = new string[]{
				"tut_prt_text_23",
				"tut_prt_text_24",
				"tut_prt_text_25"
			};
			
			page5.Create(textList5, spriteName, 3, callBack);
		}
	}


	/// <summary>
	/// Index 0 to 4 maps to pages 1 to 5. Any other index matches no case, so Create never runs and
	/// text stays null. Later calls such as UpdatePage or isEnd then fail when they loop over it.
	/// </summary>
	public static void CreatePage(ref ProloguePage page, int index, StartToFadeout callBack)
	{
		switch(index)
		{
		case 0:
			CreatePage1(ref page, callBack);
			break;
		case 1:
			CreatePage2(ref page, callBack);
			break;
		case 2:
			CreatePage3(ref page, callBack);
			break;
		case 3:
			CreatePage4(ref page, callBack);
			break;
		case 4:
			CreatePage5(ref page, callBack);
			break;
		}
	}
}
