/// <summary>
/// 商品の種類（購入画面・注文用）. The values 1 to 3 are read back from ints.
/// </summary>
public enum PurchaseType
{
	Drink = 1,
	Food = 2,
	Dessert = 3,
}

/// <summary>
/// 商品の種類. The names go into PlayerPrefs keys, object names and host.csv cells.
/// </summary>
public enum ProductType
{
	Drink,
	Food,
	Dessert,
}

/// <summary>
/// 客の組合せ. The value is the head count.
/// </summary>
public enum CombiType
{
	None = 0,
	Solo = 1,
	Duo = 2,
	Trio = 3,
}

/// <summary>
/// 店内のキャラの向き
/// </summary>
public enum CharaDirectionInType
{
	FrontLeft,
	FrontRight,
	BackLeft,
	BackRight,
}

/// <summary>
/// 店外のキャラの向き. Drawn from 0 or 1.
/// </summary>
public enum CharaDirectionOutType
{
	Left = 0,
	Right = 1,
}

/// <summary>
/// 席の場所. Only compared, as the key of a heart's start position.
/// </summary>
public enum CharaPlacePosition
{
}

/// <summary>
/// 表示面. The play scene starts inside.
/// </summary>
public enum displaySideType
{
	In = 0,
	Out,
}

/// <summary>
/// 扉の状態. A door starts closed.
/// </summary>
public enum doorStateType
{
	Close = 0,
	CloseAct,
	Open,
	OpenAct,
}

/// <summary>
/// TOPのコンテンツ
/// </summary>
public enum ContentType
{
	None,
	Emproyment,
	Gradeup,
	Purchase,
	Relief,
	Menu,
	Credit,
	Help,
}

/// <summary>
/// 音の種類
/// </summary>
public enum MyAudioType
{
	Bgm,
	SE,
}

/// <summary>
/// ボタンの種類. UI is the header and menu buttons, Game the buttons of play.
/// </summary>
public enum MyButtonType
{
	All,
	UI,
	Game,
}

/// <summary>
/// ボタンの呼出先
/// </summary>
public enum MyButtonTargetType
{
	SceneManager,
}

/// <summary>
/// ボタンの引数の種類
/// </summary>
public enum MyButtonArgumentType
{
	None,
	Int,
	String,
}
