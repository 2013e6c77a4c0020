/*
 * On enable, hides every gold card, then shows the largest card below the gold still needed and
 * the smallest card above it.
 */
using UnityEngine;

using TMPro;

public class winBuyCoins : MonoBehaviour
{
	[System.Serializable]
	public class GoldCardItem
	{
		public GameObject coinsInCard;
		public GameObject card;
	}

	[SerializeField]
	public GoldCardItem[] goldCards;

	void Start()
	{

	}

	void Update()
	{

	}

	void OnEnable()
	{
		GoldEnoughCounter goldEnoughCounter = transform.GetComponentInChildren<GoldEnoughCounter>(true);
		int neededValue = goldEnoughCounter.YouNeed;

		GameObject foundMin = null;
		// Because this starts at zero, a card worth zero or with unparsable text is never chosen
		// as the lower card.
		int minValue = 0;

		GameObject foundMax = null;
		int maxValue = 0;

		foreach (GoldCardItem cardItem in goldCards)
		{
			int value;
			string text = cardItem.coinsInCard.GetComponent<TextMeshProUGUI>().text;
			int.TryParse(text, out value);

			GameObject card = cardItem.card;
			card.SetActive(false);

			// Example: needing 500 with cards of 100, 300, 1000 and 2500 shows 300 and 1000; a
			// card worth exactly 500 is never picked.
			if (value < neededValue)
			{
				if (minValue < value)
				{
					minValue = value;
					foundMin = card;
				}
			}

			if (value > neededValue)
			{
				if (maxValue == 0 || maxValue > value)
				{
					foundMax = card;
					maxValue = value;
				}
			}
		}

		if (foundMin)
		{
			foundMin.SetActive(true);
		}

		if (foundMax)
		{
			foundMax.SetActive(true);
		}
	}
}
