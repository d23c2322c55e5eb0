/*
 * True/false quiz record adding the correct-side flag, which Init clears to false.
 */
using UnityEngine;

public class OXQuizData : QuizDataBase
{
	public OXQuizData() {}

    public bool isAnswerCircle { get; set; }

    public override void Init()
    {
        base.Init();
        isAnswerCircle = false;
    }
}
