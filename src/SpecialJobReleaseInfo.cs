/*
 * Stores a job ID with a played flag in parallel lists, starting from one constructor-supplied
 * pair.
 */
using System.Collections.Generic;

public class SpecialJobReleaseInfo
{
	//ジョブIDとその時の演出の再生済みフラグ
	private List<int> jobID = new List<int>();
	private List<bool> isPlay = new List<bool>();

	public SpecialJobReleaseInfo(int _areaID, int _jobID, bool _isPlay)
	{
		jobID.Add(_jobID);
		isPlay.Add(_isPlay);
	}
}
