/*
 * Drives the account detail panel. Start wires the back, head and nickname buttons. Init shows the
 * panel, hides the menu and slides it in. RefreshData writes the account, nickname, phone binding
 * state and head picture from DataCenter's current user. A photo picked from the device library
 * replaces the head sprite, and its path is kept in selectImagePath.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using UniRx;
using VoxelBusters.NativePlugins;

public class MemberData : MonoBehaviour {

	public CutAnimation _Cut;
	
	public Button BtnBack;

	public Button btnHead;

	public Button btnNickName;

	public Button btnPhone;

	public Text txtAccount;

	public Text txtNickName;

	public Text txtPhone;

	public Image imgHead;
	string selectImagePath = string.Empty;

	void Start () {
		// AddTo ties each subscription to this object, so it ends when the object is destroyed.
		BtnBack.OnClickAsObservable().Subscribe(_=> 
			{
				OnClose();

				MainSetting.s_instance.SetMenu(true);
			}).AddTo(gameObject);

		btnHead.OnClickAsObservable ().Subscribe (_ => {
			DialogWindow.Instance.OpenDialog(string.Empty);
		}).AddTo (gameObject);

		btnNickName.OnClickAsObservable ().Subscribe (_ => {
			Panel_Member.s_instance.memberNameEdit.Init();
		}).AddTo (gameObject);	
	}

	public void Init(){
		this.gameObject.SetActive (true);

		RefreshData ();

		MainSetting.s_instance.SetMenu(false);
		
		_Cut.OnAnimation (1,GetComponent<RectTransform> ());
	}

	public void RefreshData(){
		UserData data = DataCenter.s_instance.currectUser;

		txtAccount.text = data.account;
		txtNickName.text = data.nickName;

		// Only a null or empty phone counts as unbound.
		if (string.IsNullOrEmpty (data.phone)) {
			txtPhone.text = "未绑定";
		} else {
			txtPhone.text = "已绑定";
		}

		if (imgHead != null) 
		{

			// The head stays hidden and transparent until ImageResult receives a sprite.
			imgHead.transform.parent.gameObject.SetActive(false);
			imgHead.color = Color.clear;
			
			if (!string.IsNullOrEmpty (data.imageUrl)) {
				// The cache key joins userId and userName: id 7 and name "abc" give "user_7abc".
				string _key = "user_" + data.userId + data.userName;
				
				SpriteManager.Instance.LoadImage (data.imageUrl, _key, ImageResult);
			}
		}
	}
	
	public void ImageResult(Sprite result){
		if (result == null) {
			return;
		}

		imgHead.color = Color.white;

		imgHead.transform.parent.gameObject.SetActive(true);
		
		imgHead.sprite = result;
	}

	public void OnSelectPhotoButtonClicked ()
	{
		// The outcome arrives in PickImageCallback.
		NPBinding.MediaLibrary.PickImage(eImageSource.BOTH, 1f, PickImageCallback);
	}
	
	// Captures the selected image.
	private void PickImageCallback (ePickImageFinishReason _reason, Texture2D _image, string imagePath)
	{
		switch (_reason) {
		// Only a successful pick changes the head. Cancel and failure both clear the sprite and
		// the saved path, and any other reason does nothing.
		case ePickImageFinishReason.SELECTED:
			ImgSelected(_image,imagePath);
			break;
		case ePickImageFinishReason.CANCELLED:
			ClearSelectedImage ();
			break;
		case ePickImageFinishReason.FAILED:
			ClearSelectedImage ();
			break;
		default:
			break;
		}
	}

	void ImgSelected(Texture2D image, string imagePath){
		imgHead.color = Color.white;

		imgHead.transform.parent.gameObject.SetActive(true);

		// The sprite covers the whole texture with its pivot at the centre.
		Sprite _Spr = Sprite.Create (image, new Rect (0, 0, image.width, image.height), new Vector2 (0.5f, 0.5f));

		imgHead.sprite =_Spr;

		selectImagePath = imagePath;
		
		// Set Logging
		Debug.Log(imagePath);
		// The substring starts at the last slash, so it keeps that slash: "/a/b.png" gives
		// "/b.png".
		string fileName = imagePath.Substring(selectImagePath.LastIndexOf('/'));

	}
	
	private void ClearSelectedImage ()
	{
		imgHead.sprite = null;
		selectImagePath	= null;
	}

	public void OnClose(){
		// OnAnimation gets 0 here and 1 in Init.
		_Cut.OnAnimation (0,GetComponent<RectTransform> ());
	}



}
