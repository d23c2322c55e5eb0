
/// <summary>
/// 
/// 回答の検証
/// 
/// </summary>
public class S_RECV_QUESTION_DATA : JSONPack
{
}
