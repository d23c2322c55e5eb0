/*
 * Declares no members, so it carries only what MenuBase provides.
 */
using UnityEngine;

public class SkillEffectCheck : MenuBase {
	
}
