/*
 * Fills a member summary panel from DataCenter's current user. Any text or image field left
 * unassigned is skipped, so one component can serve panels that show different subsets. Win and
 * loss counts come from a separate server request answered in GetBetWinsResult, and the head
 * picture loads asynchronously into ImageResult.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MemberBasic : MonoBehaviour {

	public Text txtName;
	public Text txtCoin;
	public Text txtLevel;
	public Text txtExp;
	
	public Text txtWinLoss;

	public Text txtWin;
	public Text txtLoss;
	public Text txtTotalBet;
	
	public Image imgHead;

	public Image imgExp;

	public void Init(){

		UserData data = DataCenter.s_instance.currectUser;

		if (txtName != null) 
		{
			txtName.text = data.nickName;
		}
		
		if (txtCoin != null) 
		{
			txtCoin.text = data.coin.ToString();
		}
		
		if (txtLevel != null) 
		{
			// Levels below 31 show only the number. From 31 up the rank text is appended, giving
			// "Lv 31 " plus rankText.
			if (data.level < 31) {
				txtLevel.text = "Lv " + data.level.ToString ();
			} else {
				txtLevel.text = "Lv " + data.level +" " + data.rankText;
			}
		}

		if (txtExp != null) 
		{
			// A requirement of zero or less shows as full, which also avoids dividing by zero.
			if (data.lvlexpn <= 0) {
				txtExp.text = "100%";
			} else {
				// Example: lvlexp 45 of lvlexpn 120 gives 0.375, which shows as 37%, because the
				// value is floored and never rounded up.
				txtExp.text = Mathf.FloorToInt ((float)data.lvlexp / (float)data.lvlexpn * 100f) +"%";
			}
		}

		if (imgExp != null) 
		{
			if (data.lvlexpn <= 0) {
				// The full bar is 265 wide and 8 high. At 0.375 it is 99.375 wide.
				imgExp.rectTransform.sizeDelta = new Vector2 (265f, 8f);
			} else {
				float _exp = (float)data.lvlexp / (float)data.lvlexpn;

				imgExp.rectTransform.sizeDelta = new Vector2 (_exp * 265f, 8f);
			}
		}

		if (txtWinLoss != null) 
		{
			GetBetWins();
		}

		if (txtWin != null) 
		{
			GetBetWins();
		}
		


		if (imgHead != null) 
		{

			// The head's parent stays hidden and the image stays transparent until a sprite
			// arrives, so a failed or missing load leaves it hidden.
			imgHead.transform.parent.gameObject.SetActive(false);
			imgHead.color = Color.clear;
			
			if (!string.IsNullOrEmpty (data.imageUrl)) {
				string _key = "user_" + data.userId + data.userName;
				
				SpriteManager.Instance.LoadImage (data.imageUrl, _key, ImageResult);
			}
		}
	}

	public void GetBetWins(){
		if(txtWinLoss != null)
		{
			txtWinLoss.text = string.Empty;
		}

		evviRixAPI.s_instance.BetGetStatic (GetBetWinsResult);
	}

	public void GetBetWinsResult(JSONObject result){
		JSONObject dataObj = result.GetField ("data");

		int Win = (int)dataObj.GetField ("betsWon").n;
		int Loss = (int)dataObj.GetField ("betsLost").n;

		// txtWinLoss takes priority. Otherwise txtWin, txtLoss and txtTotalBet are all written.
		if(txtWinLoss != null)
		{
			txtWinLoss.text = "竞猜胜败：<color=green> "+Win+" </color>胜<color=red> "+Loss+" </color>败";
		}else{
			txtWin.text = Win.ToString();
			txtLoss.text = Loss.ToString ();
			txtTotalBet.text = (Win + Loss).ToString ();
		}

	}

	public void ImageResult(Sprite result){
		if (result == null) {
			return;
		}

		imgHead.transform.parent.gameObject.SetActive(true);

		imgHead.sprite = result;
		// Fades from clear to white over 0.3 seconds.
		imgHead.DOColor (Color.white, 0.3f);
	}
		
}
