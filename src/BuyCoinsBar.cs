/*
 * Shows the player's coin count, starting from the saved "Coins" preference and then following
 * changes pushed by the config's coin system, and opens the store popup from its buy button. The
 * Subscribe in Start is paired with the Unsubscribe in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class BuyCoinsBar : MonoBehaviour
{
	[SerializeField]
	GameScene _gameScene;

	[SerializeField]
	ParticleSystem _particle;

	[SerializeField]
	private Text _numCoinsText;

	[SerializeField]
	private Animator _coinAnimator;

	int _numCoins;

	private void Awake()
	{
	}

	void Start()
	{
		_numCoins = PlayerPrefs.GetInt("Coins");
		_numCoinsText.text = GameUtils.ParseNumber(_numCoins);

		if (Config.Instance)
		{
			Config.Instance.coinsSystem.Subscribe(OnCoinsChanged);
		}
	}

	void OnDestroy()
	{
		if(Config.Instance != null)
		{
			Config.Instance.coinsSystem.Unsubscribe(OnCoinsChanged);
			
		}
	}

	public void OnBuyButtonPressed()
    {
		// Presses are ignored while a tutorial is running.
		if (TutorialManager.Instance != null && TutorialManager.Instance.IsTutorialOn)
			return;

		_gameScene.OpenPopup<StorePopup>("Popups/StorePopup", (popup) =>
		{
			popup.Set("Buy Coins");
		}, true);
	}

	private void OnCoinsChanged(int numCoins)
	{
		Debug.Log(numCoins);


		_numCoinsText.text = GameUtils.ParseNumber(numCoins);

		_coinAnimator.Play("Collect");


		_numCoins = numCoins;
	}

	IEnumerator CountCoins(int coins, int newCoins, float time = 0.5f)
	{
		// The stored count changes at once, but the label only after the delay.
		_numCoins = newCoins;
		yield return new WaitForSeconds(time);
		_numCoinsText.text = GameUtils.ParseNumber(_numCoins);
	}
}
