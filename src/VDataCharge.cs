/*
 * Exposes purchasable charge items announced by the server, pairing each received charge ID with
 * its master data from DataManager. VChargeData.SetData rebuilds the VCharge list from a prepare
 * packet. It also stores the packet's addition type, addition time and charge flag alongside the
 * list. VCharge getters read only master data and return 0, an empty string, false or PT_START
 * when it is missing, while VChargeData range-checks the list position and forwards. The
 * AdditionType overloads let callers ask each item for the present values tied to a given addition
 * type.
 */
using System;
using System.Collections.Generic;

//-------------------------
// 課金アイテムデータ
//-------------------------
public class VCharge
{
	/// <summary>
	/// Received charge ID, and the key used to fetch m_fix.
	/// </summary>
	private byte		m_charge_id;

	/// <summary>
	/// Master charge data, the source of every value except the ID; a null m_fix makes each getter
	/// return its default.
	/// </summary>
	private FChargeData	m_fix;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public VCharge(S_RECV_CHARGE_PREPARE_DATA _param, int _id)
	{
		// _id indexes the packet's ID field; a null packet leaves m_fix null.
		if(_param != null){
			m_charge_id	= _param.m_charge_id[_id];

			m_fix		= DataManager.GetCharge(m_charge_id);
		}
	}

	/*===================================================================*/
	/*  ゲッター関数.                                                    */
	/*===================================================================*/
	/// <summary>
	/// 課金アイテムIDを返すゲッター
	/// </summary>
	public byte GetChargeID()
	{
		// The ID reads as 0 when master data is missing, even if the packet sent one.
		if(IsValidData() == true){
			return m_charge_id;
		}
		return 0;
	}

	/// <summary>
	/// 宝玉値を返すゲッター
	/// </summary>
	public byte GetHougyoku()
	{
		if(IsValidData() == true){
			return m_fix.Hougyoku;
		}
		return 0;
	}

	/// <summary>
	/// 価格を返すゲッター
	/// </summary>
	public ushort GetPrice()
	{
		if(IsValidData() == true){
			return m_fix.Price;
		}
		return 0;
	}

	/// <summary>
	/// プロダクトIDを返すゲッター
	/// </summary>
	public string GetProductIDforiOS()
	{
		// iOS and Android product IDs are separate master values, each with its own getter; both
		// fall back to an empty string.
		if(IsValidData() == true){
			return m_fix.ProductIDforiOS;
		}
		return string.Empty;
	}

	/// <summary>
	/// プロダクトIDを返すゲッター
	/// </summary>
	public string GetProductIDforAndroid()
	{
		if(IsValidData() == true){
			return m_fix.ProductIDforAndroid;
		}
		return string.Empty;
	}

	/// <summary>
	/// プレゼント種類を返すゲッター
	/// </summary>
	public PresentType GetFirstPresentType()
	{
		if(IsValidData() == true){
			return m_fix.FirstPresentType;
		}
		return PresentType.PT_START;
	}

	/// <summary>
	/// プレゼントパラメータを返すゲッター
	/// </summary>
	public ushort GetFirstPresentParam()
	{
		if(IsValidData() == true){
			return m_fix.FirstPresentParam;
		}
		return 0;
	}

	/// <summary>
	/// プレゼント個数を返すゲッター
	/// </summary>
	public uint GetFirstPresentCount()
	{
		if(IsValidData() == true){
			return m_fix.FirstPresentCount;
		}
		return 0;
	}

	/// <summary>
	/// プレゼント種類を返すゲッター
	/// </summary>
	public PresentType GetRegularPresentType()
	{
		if(IsValidData() == true){
			return m_fix.RegularPresentType;
		}
		return PresentType.PT_START;
	}

	/// <summary>
	/// プレゼントパラメータを返すゲッター
	/// </summary>
	public ushort GetRegularPresentParam()
	{
		if(IsValidData() == true){
			return m_fix.RegularPresentParam;
		}
		return 0;
	}

	/// <summary>
	/// プレゼント個数を返すゲッター
	/// </summary>
	public uint GetRegularPresentCount()
	{
		if(IsValidData() == true){
			return m_fix.RegularPresentCount;
		}
		return 0;
	}

	/// <summary>
	/// 上書きIDを返すゲッター
	/// </summary>
	public byte GetOverwriteID()
	{
		if(IsValidData() == true){
			return m_fix.OverwriteID;
		}
		return 0;
	}

	/// <summary>
	/// メイン商品かを返すゲッター
	/// </summary>
	public bool GetDefaultF()
	{
		if(IsValidData() == true){
			return m_fix.DefaultF;
		}
		return false;
	}

	/// <summary>
	/// 増加フラグを返すゲッター
	/// </summary>
	public bool GetIncreaseF()
	{
		if(IsValidData() == true){
			return m_fix.IncreaseF;
		}
		return false;
	}

	/// <summary>
	/// 有効フラグを返すゲッター
	/// </summary>
	public bool GetActiveF()
	{
		if(IsValidData() == true){
			return m_fix.ActiveF;
		}
		return false;
	}

	/// <summary>
	/// 追加購入プレゼント種類を返すゲッター
	/// </summary>
	public PresentType GetPresentType(AdditionType _type)
	{
		// Forwards the addition type to the master data, which selects the present; the type is
		// not checked here.
		if(IsValidData() == true){
			return m_fix.GetPresentType(_type);
		}
		return PresentType.PT_START;
	}

	/// <summary>
	/// 追加購入プレゼントパラメータを返すゲッター
	/// </summary>
	public ushort GetPresentParam(AdditionType _type)
	{
		if(IsValidData() == true){
			return m_fix.GetPresentParam(_type);
		}
		return 0;
	}

	/// <summary>
	/// 追加購入プレゼント個数を返すゲッター
	/// </summary>
	public uint GetPresentCount(AdditionType _type)
	{
		if(IsValidData() == true){
			return m_fix.GetPresentCount(_type);
		}
		return 0;
	}

	/*===================================================================*/
	/*  その他の関数.                                                    */
	/*===================================================================*/
	/// <summary>
	/// データが有効か返すゲッター
	/// </summary>
	private bool IsValidData()
	{
		// Only the presence of master data is checked, because VCharge has no index of its own to
		// validate.
		if(m_fix == null){ return false; }
		return true;
	}
}

//-------------------------
// 課金アイテムリストデータ
//-------------------------
public class VChargeData : VarBase
{
	/// <summary>
	/// Items are kept in packet order, and list position is the _id of every indexed getter.
	/// </summary>
	private List<VCharge>	m_arData;

	/// <summary>
	/// Raw byte from the packet, read as a cast through the AdditionType property.
	/// </summary>
	private byte			m_addition_type;
	/// <summary>
	/// Holds the construction time until the first SetData replaces it with the parsed packet time.
	/// </summary>
	private System.DateTime m_addition_time = System.DateTime.Now;
	/// <summary>
	/// True when the packet's charge byte is nonzero.
	/// </summary>
	private bool			m_charge_f;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public VChargeData()
	{
		m_arData	= new List<VCharge>();
	}

	/*===================================================================*/
	/*  プロパティ.                                                      */
	/*===================================================================*/
	public int NUM
	{
		get{
			return m_arData.Count;
		}
	}

	public AdditionType AdditionType
	{
		get{
			return (AdditionType)m_addition_type;
		}
	}

	public DateTime AdditionTime
	{
		get{
			return m_addition_time;
		}
	}

	public bool ChargeF
	{
		get{
			return m_charge_f;
		}
	}

	/*===================================================================*/
	/*  ゲッター関数.                                                    */
	/*===================================================================*/
	/// <summary>
	/// 課金アイテム情報を返すゲッター
	/// </summary>
	public VCharge GetData(int _id)
	{
		// An out-of-range _id yields null rather than throwing.
		if(IsValidData(_id) == true){
			return m_arData[_id];
		}
		return null;
	}

	/// <summary>
	/// 課金アイテムIDを返すゲッター
	/// </summary>
	public byte GetChargeID(int _id)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetChargeID();
		}
		return 0;
	}

	/*===================================================================*/
	/*  セッター関数.                                                    */
	/*===================================================================*/
	public void SetData(S_RECV_CHARGE_PREPARE_DATA _param)
	{
		// A null packet keeps all previous values. Otherwise the steps run in order: list rebuild,
		// addition type, then time parse and flag.
		if(_param != null){
			m_arData.Clear();
			for(int i = 0; i < _param.m_charge_num; ++ i){
				m_arData.Add(new VCharge(_param, i));
			}
			m_addition_type	= _param.m_addition_type;
			// ParseExact requires the string in exactly the yyyy-MM-dd HH:mm:ss form and uses the
			// current culture because the provider is null. If it throws, the list and addition
			// type are already replaced, but the time and charge flag keep their old values.
			m_addition_time	= DateTime.ParseExact(_param.m_addition_time, "yyyy-MM-dd HH:mm:ss", null);	// 日付型に変換
			m_charge_f		= (_param.m_charge_f > 0)? true : false;
		}
	}

	/*===================================================================*/
	/*  その他の関数.                                                    */
	/*===================================================================*/
	/// <summary>
	/// 宝玉値を返すゲッター
	/// </summary>
	public byte GetHougyoku(int _id)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetHougyoku();
		}
		return 0;
	}

	/// <summary>
	/// 価格を返すゲッター
	/// </summary>
	public ushort GetPrice(int _id)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetPrice();
		}
		return 0;
	}

	/// <summary>
	/// プロダクトIDを返すゲッター
	/// </summary>
	public string GetProductIDforiOS(int _id)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetProductIDforiOS();
		}
		return string.Empty;
	}

	/// <summary>
	/// プロダクトIDを返すゲッター
	/// </summary>
	public string GetProductIDforAndroid(int _id)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetProductIDforAndroid();
		}
		return string.Empty;
	}

	/// <summary>
	/// プレゼント種類を返すゲッター
	/// </summary>
	public PresentType GetFirstPresentType(int _id)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetFirstPresentType();
		}
		return PresentType.PT_START;
	}

	/// <summary>
	/// プレゼントパラメータを返すゲッター
	/// </summary>
	public ushort GetFirstPresentParam(int _id)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetFirstPresentParam();
		}
		return 0;
	}

	/// <summary>
	/// プレゼント個数を返すゲッター
	/// </summary>
	public uint GetFirstPresentCount(int _id)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetFirstPresentCount();
		}
		return 0;
	}

	/// <summary>
	/// プレゼント種類を返すゲッター
	/// </summary>
	public PresentType GetRegularPresentType(int _id)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetRegularPresentType();
		}
		return PresentType.PT_START;
	}

	/// <summary>
	/// プレゼントパラメータを返すゲッター
	/// </summary>
	public ushort GetRegularPresentParam(int _id)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetRegularPresentParam();
		}
		return 0;
	}

	/// <summary>
	/// プレゼント個数を返すゲッター
	/// </summary>
	public uint GetRegularPresentCount(int _id)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetRegularPresentCount();
		}
		return 0;
	}

	/// <summary>
	/// 上書きIDを返すゲッター
	/// </summary>
	public byte GetOverwriteID(int _id)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetOverwriteID();
		}
		return 0;
	}

	/// <summary>
	/// メイン商品かを返すゲッター
	/// </summary>
	public bool GetDefaultF(int _id)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetDefaultF();
		}
		return false;
	}

	/// <summary>
	/// 増加フラグを返すゲッター
	/// </summary>
	public bool GetIncreaseF(int _id)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetIncreaseF();
		}
		return false;
	}

	/// <summary>
	/// 有効フラグを返すゲッター
	/// </summary>
	public bool GetActiveF(int _id)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetActiveF();
		}
		return false;
	}

	/// <summary>
	/// 追加購入プレゼント種類を返すゲッター
	/// </summary>
	public PresentType GetPresentType(int _id, AdditionType _type)
	{
		// Only the list position is checked; the addition type goes to the item as given.
		if(IsValidData(_id) == true){
			return m_arData[_id].GetPresentType(_type);
		}
		return PresentType.PT_START;
	}

	/// <summary>
	/// 追加購入プレゼントパラメータを返すゲッター
	/// </summary>
	public ushort GetPresentParam(int _id, AdditionType _type)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetPresentParam(_type);
		}
		return 0;
	}

	/// <summary>
	/// 追加購入プレゼント個数を返すゲッター
	/// </summary>
	public uint GetPresentCount(int _id, AdditionType _type)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetPresentCount(_type);
		}
		return 0;
	}

	/// <summary>
	/// データが有効か返すゲッター
	/// </summary>
	private bool IsValidData(int _id)
	{
		// Checks only list bounds; each VCharge getter checks for master data itself.
		if(_id < 0 || NUM <= _id){ return false; }
		return true;
	}
}
