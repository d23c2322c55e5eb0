/*
 * Empty base class; VTrainingPlayData and VTrainingRankData derive from it.
 */
using UnityEngine;

public class VarBase {
	public VarBase() {
	}

}
