/*
 * MenuBase subclass whose only addition is the public integer field addValue.
 */
using UnityEngine;

public class QuizDebugButtonIndex : MenuBase {
	public int addValue;
	
}
