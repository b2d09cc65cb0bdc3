/*
 * Adds nothing to NormalSkill; all its behaviour is inherited.
 */
using UnityEngine;

public class SkillCatch : NormalSkill
{
}
