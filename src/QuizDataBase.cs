/*
 * Fields shared by both quiz record types; Init resets them but leaves quizDifficult unchanged.
 */
using UnityEngine;

public class QuizDataBase
{
	public uint quizDataID;
	public QuizDifficulty quizDifficult;
	public QuizCategory quizKind;
	public string quizString;
	public float percent;

	public QuizDataBase() {}

	public virtual void Init()
	{
		quizKind = QuizCategory.INVALID_GUIZ_CATEGORY;
		quizString = string.Empty;
		percent = 0;
		quizDataID = 0;
	}
}
