/*
 * Drives two blinking hints on the shop screen. The free-gold tooltip cycles through a wait, a
 * blink phase and a long pause, counted down by delayTime each frame. The sale notice blinks for a
 * few seconds after Start when a sale is on, then stays shown only if the sale is still running.
 */
using UnityEngine;

public class GameIAPShop_Tooltip : MonoBehaviour
{
	public GameIAPShop shopScript;
	public GameObject shopScreen;
	public GameObject freeGoldTooltipItem;
	public float startShowTooltipDelaySec;
	public float showTooltipTimeSec;
	public float blinkTooltipOnTimeSec;
	public float blinkTooltipOffTimeSec;
	public float nextShowTooltipTimeSec;
	public GameObject saleInfo;
	public float saleStartBlinkingTimeSec;
	protected float delayTime;
	protected float blinkTime;
	protected bool isBlinking;
	protected float saleDelayTime;
	protected float saleBlinkTime;
	public GameIAPShop_Tooltip()
	{
		// Defaults for the serialized timings, in seconds.
		startShowTooltipDelaySec = 5f;
		showTooltipTimeSec = 15f;
		blinkTooltipOnTimeSec = 0.8f;
		blinkTooltipOffTimeSec = 0.5f;
		nextShowTooltipTimeSec = 300f;
		saleStartBlinkingTimeSec = 5f;
	}
	public virtual void Start()
	{
		delayTime = startShowTooltipDelaySec;
		freeGoldTooltipItem.SetActive(false);
		saleInfo.SetActive(false);
		if (shopScript.IsSaleNow())
		{
			saleDelayTime = saleStartBlinkingTimeSec;
		}
		else
		{
			saleDelayTime = 0;
		}
	}
	public virtual void OnDisable()
	{
		// Zeroing delayTime makes the next Update after re-enabling end the blink phase and hide
		// the tooltip. Cutting saleDelayTime to 0.01 likewise ends the sale blink within a frame
		// and settles saleInfo.
		if (isBlinking)
		{
			delayTime = 0;
		}
		if (!(saleDelayTime <= 0))
		{
			saleDelayTime = 0.01f;
		}
	}
	public virtual void Update()
	{
		if (!(delayTime <= 0))
		{
			delayTime -= Time.deltaTime;
			if (!(delayTime > 0))
			{
				delayTime = 0;
			}
		}
		// At zero: a finished blink hides the tooltip for 300 s, an allowed tooltip blinks for 15
		// s, otherwise the check repeats after 1 s.
		if (delayTime == 0)
		{
			if (isBlinking)
			{
				isBlinking = false;
				blinkTime = 0;
				freeGoldTooltipItem.SetActive(false);
				delayTime = nextShowTooltipTimeSec;
			}
			else if (!shopScript.IsSaleNow() && shopScript.CanShowFreeGoldTooltip())
			{
				isBlinking = true;
				// blinkTime 0 makes this same frame toggle the hidden tooltip on and wait 0.8 s,
				// then off for 0.5 s.
				blinkTime = 0;
				freeGoldTooltipItem.SetActive(false);
				delayTime = showTooltipTimeSec;
			}
			else
			{
				delayTime = 1f;
			}
		}
		if (isBlinking)
		{
			blinkTime -= Time.deltaTime;
			if (!(blinkTime > 0))
			{
				freeGoldTooltipItem.SetActive(!freeGoldTooltipItem.activeSelf);
				blinkTime += !freeGoldTooltipItem.activeSelf ? blinkTooltipOffTimeSec : blinkTooltipOnTimeSec;
			}
		}
		if (!(saleDelayTime <= 0))
		{
			saleDelayTime -= Time.deltaTime;
			if (!(saleDelayTime > 0))
			{
				saleDelayTime = 0;
				saleInfo.SetActive(shopScript.IsSaleNow());
			}
			else
			{
				saleBlinkTime -= Time.deltaTime;
				if (!(saleBlinkTime > 0))
				{
					saleInfo.SetActive(!saleInfo.activeSelf);
					saleBlinkTime += !saleInfo.activeSelf ? blinkTooltipOffTimeSec : blinkTooltipOnTimeSec;
				}
			}
		}
	}
}
