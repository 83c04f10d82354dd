/*
 * Runs an in-game shop screen that lists gold-priced items, a free daily reward, a reward-video
 * entry and real-money purchases made through the Reign in-app purchase library. Start-up is a
 * state machine polled in Update: InitReign registers the products once per process, then product
 * prices are fetched, then purchases are optionally restored, and each stage ends by rebuilding
 * the list. FillShopItems gets the items from gameCallbacks and places one clone of itemPrefab per
 * visible entry, each stepped down by the prefab's nextPos offset. UpdateItem sets each row's
 * texts, prices and enabled state. Purchases start in OnClickBuy and return through store
 * callbacks into OnPurchasedItem, which passes the item to gameCallbacks and refreshes the list.
 * Sale timing, the last purchase and the last reward video are kept in PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GameIAPShop : MonoBehaviour
{
	/// <summary>
	/// Passed to the store description as desc.Testing in InitReign.
	/// </summary>
	public bool testingShop;
	/// <summary>
	/// Makes the first IsSaleNow evaluation report a sale, and that answer is then cached for the
	/// process.
	/// </summary>
	public bool testingSale;
	/// <summary>
	/// Template row, hidden in Start and cloned for each item. Each clone's children are found by
	/// the names of the template's children. The gap between group and nextPos sets the row
	/// spacing.
	/// </summary>
	public IAPItemObject itemPrefab;
	public GameObject screenBackground;
	/// <summary>
	/// Popup used for items whose sku does not start with prefix_ship, and also for text messages.
	/// descriptionShip is used for ship skus.
	/// </summary>
	public IAPItemDescription description;
	public IAPItemDescriptionShip descriptionShip;
	public GameObject buttonClose;
	public GameObject buttonCloseInCorner;
	/// <summary>
	/// Status line for initialization, failure and pending-purchase messages. Its height also
	/// positions message popups in ShowMessageOnDescription.
	/// </summary>
	public TextMesh itemInfoText;
	/// <summary>
	/// Parent of all item rows. It carries the MUI_Scroll component and receives the UpdateScale
	/// message. Its start position, measured against anchorCenter, sets the scroll offset.
	/// </summary>
	public GameObject anchorItems;
	public GameObject anchorCenter;
	/// <summary>
	/// shopScreen is hidden on every completed close. backScreen is shown on back, and closeScreen
	/// on a plain close.
	/// </summary>
	public GameObject shopScreen;
	public GameObject backScreen;
	public GameObject closeScreen;

	public string googlePlayKey;
	/// <summary>
	/// Supplies the item lists and receives purchases and gold rewards. InitReign and FillShopItems
	/// use it unconditionally, so it must be assigned before the shop starts.
	/// </summary>
	public GameIAPShop_Callbacks gameCallbacks;

	/// <summary>
	/// Seconds the shop stays open after a close request while a purchase is still pending. A value
	/// of 0 or less closes at once.
	/// </summary>
	public float closePurchasingTimeout = 15f;
	[Tooltip("Co tyle dni wyprzedaż gdy gracz jeszcze nic nie kupił")]
	public int saleNotPurchasedDaysDelay = 3;
	[Tooltip("Co tyle dni wyprzedaż gdy gracz coś kupił")]
	public int salePurchasedDaysDelay = 7;
	/// <summary>
	/// Applied to the price text of sale items and of free entries that are currently available.
	/// </summary>
	public Color salePriceColor = new Color(1f, 1f, 0f, 1f);

	/// <summary>
	/// After prices arrive, a restore runs automatically only when the flag for the current
	/// platform is set and manual restore is off for that platform.
	/// </summary>
	public bool autoRestoreIOS;
	public bool autoRestoreOthers;

	/// <summary>
	/// When set for the current platform, Update does not wait for a restore. The
	/// manualRestoreButton is offered instead.
	/// </summary>
	public bool manualRestoreIOS;
	public bool manualRestoreOthers;

	public GameObject manualRestoreButton;

	/// <summary>
	/// Seconds Update waits for ReignCreatedCallback before it treats store initialization as
	/// failed.
	/// </summary>
	public float waitForInitializeTimeout = 15f;

	[System.NonSerialized]
	private static bool reignInitialized;
	[System.NonSerialized]
	private static bool reignCreated;
	[System.NonSerialized]
	private static bool reignCreatedValid;
	[System.NonSerialized]
	private static bool reignRestored;

	[System.NonSerialized]
	private static bool wasAdvertisementRewardVisible = false;

	[System.NonSerialized]
	private static bool checkSaleInitialized;
	[System.NonSerialized]
	private static bool isSaleNow;

	[System.NonSerialized]
	private static int rewardVideoGoldValue = -1;

	/// <summary>
	/// Full catalogue, used only in InitReign to register store products.
	/// </summary>
	protected List<IAPShopItem> allIAPShopItems = new List<IAPShopItem>();
	/// <summary>
	/// Current list from gameCallbacks. Sku lookups, the sale check and the restore steps all work
	/// on it.
	/// </summary>
	protected List<IAPShopItem> shopItems = new List<IAPShopItem>();
	/// <summary>
	/// Rows currently on screen, one per listed item. They are destroyed on disable and on every
	/// refill.
	/// </summary>
	protected List<IAPItemObject> itemsObjects = new List<IAPItemObject>();

	/// <summary>
	/// Store ids reported as owned by a restore, consumed one at a time by
	/// StepRestorePurchasedItems.
	/// </summary>
	protected List<string> restorePurchasedItems = new List<string>();

	/// <summary>
	/// Stays null until the product info callback runs. Any non-null value, even an empty array,
	/// lets Update leave the price stage.
	/// </summary>
	protected Reign.InAppPurchaseInfo[] reignPriceInfos;

	protected bool firstEnable = true;

	/// <summary>
	/// Stage flags of the start-up sequence. They advance in order: create, then prices, then
	/// restore.
	/// </summary>
	protected bool waitForReignCreate;
	protected float startCreateTime;

	protected bool waitForReignPriceInfos;
	protected bool waitForReignRestore;

	/// <summary>
	/// True from a store Buy call until ReignBuyAppCallback. It holds off the close countdown and
	/// further restore purchases.
	/// </summary>
	protected bool requestingPurchase;

	/// <summary>
	/// Seconds left before a delayed close, counted down in Update. timeoutBack records whether
	/// that close is a back navigation.
	/// </summary>
	protected float closeTimeout;
	protected bool timeoutBack;

	/// <summary>
	/// World position before the half-row shift. A zero vector is treated as "not yet initialised"
	/// by FillShopItems.
	/// </summary>
	protected Vector3 posAnchorStart = Vector3.zero;
	/// <summary>
	/// Local position after the shift, handed to MUI_Scroll.ResetOrgPos on every refill.
	/// </summary>
	protected Vector3 posAnchorLocalStart = Vector3.zero;
	protected bool resetScrollPos;

	/// <summary>
	/// -1 means the background's original height and position have not been captured yet.
	/// </summary>
	protected float screenBackgroundInitScale = -1f;
	protected float screenBackgroundInitPos = -1f;

	/// <summary>
	/// Time at which itemInfoText is hidden. -1 keeps it as it is.
	/// </summary>
	protected float hideInfoTextTime = -1f;

	protected float lastDragTime;

	/// <summary>
	/// True while the description popup shows a message rather than an item, so FillShopItems
	/// leaves it open.
	/// </summary>
	protected bool descriptionIsMessage;

	/// <summary>
	/// Invoked with the sku after every handled purchase, if one has been set.
	/// </summary>
	protected Boo.Lang.ICallable purchaseCallback;


	/// <summary>
	/// Minimum minutes between two reward videos, read from game config.
	/// </summary>
	public static int GetWatchRewardVideoAdDelayInMinutes()
	{
		return GameConfig.GetConfigValueAsInt("WatchRewardVideoAdDelayInMinutes");
	}

	/// <summary>
	/// Prefers the value received at run time, and falls back to config while none above zero has
	/// arrived.
	/// </summary>
	public static int GetWatchRewardVideoAdGold()
	{
		if (rewardVideoGoldValue <= 0)
			return GameConfig.GetConfigValueAsInt("WatchRewardVideoAdGold");
		else
			return rewardVideoGoldValue;
	}

	public static void OnReceivedAppLovinRewardInfoValue(int val)
	{
		DevConsole.Log("IAPShop: OnReceivedAppLovinRewardInfoValue=" + val);
		rewardVideoGoldValue = val;
	}


	/// <summary>
	/// Hides the templates, prepares daily reward data, starts store setup once and picks the close
	/// button layout for the platform.
	/// </summary>
	public virtual void Start()
	{
		// The template row stays in the scene only as a source for clones, so it is hidden
		// together with its nextPos marker.
		if (itemPrefab.group)
		{
			itemPrefab.group.SetActive(false);
			itemPrefab.nextPos.SetActive(false);
		}

		if (description.group)
			description.group.SetActive(false);
		if (descriptionShip.group)
			descriptionShip.group.SetActive(false);
		descriptionIsMessage = false;

		// Daily reward bonus check
		DailyReward.InitializeDailyReward();

		InitReign();

		// iOS shows the corner close button, and other platforms the standard one.
		if (Platform.iOS)
		{
			if (buttonClose)
				buttonClose.SetActive(false);
			if (buttonCloseInCorner)
				buttonCloseInCorner.SetActive(true);
		}
		else
		{
			if (buttonClose)
				buttonClose.SetActive(true);
			if (buttonCloseInCorner)
				buttonCloseInCorner.SetActive(false);
		}
	}


	/// <summary>
	/// Called each time the shop is shown. It resets popups and scrolling, then either starts
	/// waiting for the store or rebuilds the list directly.
	/// </summary>
	public virtual void OnEnable()
	{
		GameAnalytics.LogAnalyticsEvent("IAP", "Screen", "Show", 1);

		if (anchorItems)
			anchorItems.SetActive(true);
		if (description.group)
			description.group.SetActive(false);
		if (descriptionShip.group)
			descriptionShip.group.SetActive(false);
		descriptionIsMessage = false;

		// Restore
		if (manualRestoreButton)
			manualRestoreButton.SetActive(false);

		resetScrollPos = true;

		// On the first show, the list is built while waitForReignCreate is set. No items are
		// fetched yet, which leaves the list empty, but the anchor and scroll are set up.
		if (firstEnable)
		{
			firstEnable = false;

			waitForReignCreate = true;
			waitForReignPriceInfos = false;
			waitForReignRestore = false;
			startCreateTime = Time.time;
			if (itemInfoText)
			{
				itemInfoText.text = Trl.Get("tIAPWaitForInitialization");
				itemInfoText.gameObject.SetActive(true);
				hideInfoTextTime = -1;
			}

			FillShopItems();
		}
		else
		{
			// On later shows, the list is rebuilt only if start-up has finished; otherwise the
			// waiting message is shown again.
			if (waitForReignCreate || waitForReignPriceInfos || waitForReignRestore)
			{
				if (itemInfoText)
				{
					itemInfoText.text = Trl.Get("tIAPWaitForInitialization");
					itemInfoText.gameObject.SetActive(true);
					hideInfoTextTime = -1;
				}
			}
			else
			{
				if (itemInfoText)
				{
					itemInfoText.text = string.Empty;
					itemInfoText.gameObject.SetActive(false);
					hideInfoTextTime = -1;
				}

				FillShopItems();
			}

			// Runs one Update step at once, so a stage that finished while the shop was hidden
			// advances on this frame.
			Update();
		}
	}


	/// <summary>
	/// Rows are destroyed when the shop is hidden, so FindSkuItem returns null until the next
	/// refill.
	/// </summary>
	public virtual void OnDisable()
	{
		for (int i = 0; i < itemsObjects.Count; i++)
		{
			if (itemsObjects[i].group)
				Destroy(itemsObjects[i].group);
		}
		itemsObjects.Clear();
	}


	/// <summary>
	/// Polls the start-up stages, applies restored purchases, hides timed status text and runs the
	/// delayed close.
	/// </summary>
	public virtual void Update()
	{
		// Create Reign
		if (waitForReignCreate)
		{
			// If neither the callback nor success has come within waitForInitializeTimeout
			// seconds, initialization is marked finished but invalid.
			if (!reignCreated && Time.time - startCreateTime > waitForInitializeTimeout)
			{
				reignCreated = true;
				reignCreatedValid = false;
			}

			if (reignCreated)
			{
				waitForReignCreate = false;
				startCreateTime = 0;

				if (reignCreatedValid)
				{
					waitForReignPriceInfos = true;
					// Prices already fetched in an earlier session are reused instead of being
					// requested again.
					if (reignPriceInfos == null)
						ReignGetProductsInfo();
				}
				else
				{
					// On failure the message stays for 4 seconds. The rebuilt list then holds no
					// InAppPurchase rows, because FillShopItems skips them while reignCreatedValid
					// is false.
					if (itemInfoText)
					{
						itemInfoText.text = Trl.Get("tIAPInitializationFailed");
						itemInfoText.gameObject.SetActive(true);
						hideInfoTextTime = Time.time + 4;
					}
					FillShopItems();
				}
			}
		}


		// Get prices info
		if (waitForReignPriceInfos && reignPriceInfos != null)
		{
			waitForReignPriceInfos = false;

			waitForReignRestore = true;
			// A restore happens at most once per process. When auto-restore is off for this
			// platform, the stage is marked done without calling the store.
			if (!reignRestored && !IsManualRestore())
			{
				if ((Platform.iOS && autoRestoreIOS) || (!Platform.iOS && autoRestoreOthers))
					ReignRestore();
				else
					reignRestored = true;
			}
		}

		// Restore
		if (waitForReignRestore)
		{
			// In manual restore mode this stage ends at once and the restore button takes over.
			if (reignRestored || IsManualRestore())
			{
				waitForReignRestore = false;

				if (itemInfoText)
					itemInfoText.gameObject.SetActive(false);
				hideInfoTextTime = -1;

				FillShopItems();
			}
		}


		// Steps
		if (!waitForReignCreate && !waitForReignPriceInfos && !waitForReignRestore)
		{
			// Applies one restore step per frame, and only while no store purchase is pending, so
			// consumables are re-bought one at a time.
			if (restorePurchasedItems.Count > 0)
			{
				if (!requestingPurchase)
					StepRestorePurchasedItems();
			}
		}


		// Hide messages of status
		if (itemInfoText)
		{
			if (hideInfoTextTime > 0)
			{
				if (hideInfoTextTime < Time.time)
				{
					itemInfoText.gameObject.SetActive(false);
					hideInfoTextTime = -1;
				}
			}
		}


		// Timeout to close shop
		if (closeTimeout > 0)
		{
			// Once the pending purchase ends, the countdown is zeroed. The subtraction below then
			// drops it below zero, and the shop closes on this same frame.
			if (!requestingPurchase)
				closeTimeout = 0;

			closeTimeout -= Time.deltaTime;
			if (closeTimeout <= 0)
			{
				closeTimeout = 0;
				CloseShop(true, timeoutBack);
			}
		}


		if (MUI_Input.drag)
			lastDragTime = Time.time;
	}


	/// <summary>
	/// Picks the manual restore flag for the current platform.
	/// </summary>
	public virtual bool IsManualRestore()
	{
		if (Platform.iOS)
			return manualRestoreIOS;
		else
			return manualRestoreOthers;
	}


	/// <summary>
	/// Moves the anchor up by half a row so the list sits around its start point. Example: if
	/// nextPos is 2 units below the group, the anchor moves up by 1.
	/// </summary>
	public virtual void InitAnchorItems()
	{
		if (itemPrefab.group)
		{
			Vector3 delta = itemPrefab.group.transform.position - itemPrefab.nextPos.transform.position;
			delta.z = 0;

			posAnchorStart = anchorItems.transform.position;
			anchorItems.transform.position = anchorItems.transform.position - delta / 2;

			posAnchorLocalStart = anchorItems.transform.localPosition;
		}
	}


	/// <summary>
	/// Rebuilds every row from gameCallbacks, then resizes the scroll area, stretches the
	/// background and captures the popup baselines.
	/// </summary>
	public virtual void FillShopItems()
	{
		if (posAnchorStart == Vector3.zero)
			InitAnchorItems();

		// Filling shop items array
		if (!waitForReignCreate)
		{
			shopItems.Clear();
			gameCallbacks.FillShopItems(shopItems);
		}

		// Update info
		if (manualRestoreButton)
		{
			// The restore button appears only when the store is valid, not yet restored, in manual
			// mode, and no multiplayer session or game exists.
			if (!waitForReignCreate)
				manualRestoreButton.SetActive(reignCreatedValid && !reignRestored && IsManualRestore() && !(MultiplayerSession.instance || MultiplayerGame.instance));
			else
				manualRestoreButton.SetActive(false);
		}


		// Remove current shop items
		for (int i = 0; i < itemsObjects.Count; i++)
		{
			if (itemsObjects[i].group)
				Destroy(itemsObjects[i].group);
		}
		itemsObjects.Clear();


		// Create setup
		Vector3 nextPosition = Vector3.zero;
		Vector3 delta = Vector3.zero;
		if (anchorItems)
		{
			anchorItems.transform.localScale = new Vector3(1, 1, 1);

			nextPosition = itemPrefab.group.transform.position;
			// Per-row step. Each new row is placed this far below the previous one.
			delta = itemPrefab.group.transform.position - itemPrefab.nextPos.transform.position;
			delta.z = 0;
		}


		for (int i = 0; i < shopItems.Count; i++)
		{
			if (shopItems[i].type == IAPItemType.FreeWatchRewardVideoAd)
			{
				// The video row is skipped until an ad has been available at least once in this
				// process.
				if (!GameAdsController.IsAvailableRewardVideoAd() && !wasAdvertisementRewardVisible)
					continue;
				wasAdvertisementRewardVisible = true;
			}

			if (shopItems[i].type == IAPItemType.InAppPurchase)
			{
				// Real-money rows are listed only after a successful store setup.
				if (!reignCreatedValid)
					continue;
			}

			IAPItemObject itemObject = new IAPItemObject();
			itemsObjects.Add(itemObject);

			itemObject.shopItem = shopItems[i];

			// Select sku
			if (IsSaleNow() && shopItems[i].salesku.Length > 0)
				itemObject.sku = shopItems[i].salesku;
			else
				itemObject.sku = shopItems[i].sku;

			if (itemPrefab.group)
			{
				// Instatniate a shop button
				itemObject.group = (GameObject)Instantiate(itemPrefab.group, nextPosition, itemPrefab.group.transform.rotation);
				nextPosition = nextPosition - delta;
				itemObject.group.SetActive(true);

				itemObject.group.transform.parent = anchorItems.transform;

				// Setting parameters
				itemObject.button = itemObject.group.transform.Find(itemPrefab.button.gameObject.name).gameObject;
				itemObject.buttondisabled = itemObject.group.transform.Find(itemPrefab.buttondisabled.gameObject.name).gameObject;
				itemObject.itemIcon = itemObject.group.transform.Find(itemPrefab.itemIcon.gameObject.name).gameObject;

				GameObject obj = itemObject.group.transform.Find(itemPrefab.name.gameObject.name).gameObject;
				itemObject.name = obj.GetComponent(typeof(TextMesh)) as TextMesh;

				obj = itemObject.button.transform.Find(itemPrefab.price.gameObject.name).gameObject;
				itemObject.price = obj.GetComponent(typeof(TextMesh)) as TextMesh;

				obj = itemObject.button.transform.Find(itemPrefab.priceGold.gameObject.name).gameObject;
				itemObject.priceGold = obj.GetComponent(typeof(TextMesh)) as TextMesh;


				itemObject.iconGold = itemObject.button.transform.Find(itemPrefab.iconGold.gameObject.name).gameObject;


				obj = itemObject.buttondisabled.transform.Find(itemPrefab.priceDisabled.gameObject.name).gameObject;
				itemObject.priceDisabled = obj.GetComponent(typeof(TextMesh)) as TextMesh;

				obj = itemObject.buttondisabled.transform.Find(itemPrefab.priceGoldDisabled.gameObject.name).gameObject;
				itemObject.priceGoldDisabled = obj.GetComponent(typeof(TextMesh)) as TextMesh;

				itemObject.iconGoldDisabled = itemObject.buttondisabled.transform.Find(itemPrefab.iconGoldDisabled.gameObject.name).gameObject;


				itemObject.newtext = itemObject.group.transform.Find(itemPrefab.newtext.gameObject.name).gameObject;
				itemObject.saletext = itemObject.group.transform.Find(itemPrefab.saletext.gameObject.name).gameObject;

				itemObject.descriptionButton = itemObject.group.transform.Find(itemPrefab.descriptionButton.gameObject.name).gameObject;
			}

			// Init item
			UpdateItem(itemObject);
		}


		// Scroll update
		if (anchorItems)
		{
			// Undoes the last step, so nextPosition is again the position of the last row.
			nextPosition = nextPosition + delta;

			// Update items size
			anchorItems.SendMessage("UpdateScale");

			MUI_Scroll tscroll = anchorItems.GetComponent(typeof(MUI_Scroll)) as MUI_Scroll;

			// Reset orginals position
			tscroll.ResetOrgPos(posAnchorLocalStart);

			// Scroll
			if (itemsObjects.Count > 1)
			{
				// Example: rows at y 0, -2 and -4 give a row height of 2 and a span of 6. With an
				// anchor 1 above centre the offset is 2. The height is then max(6-2+4,0)=8,
				// divided by scale 1, plus 10, which is 18, and 36 after doubling.
				Vector2 tScrollSize = tscroll.size;

				// item height
				delta.y = itemsObjects[0].group.transform.position.y - itemsObjects[1].group.transform.position.y;

				// item first
				float scrollsize = itemsObjects[0].group.transform.position.y - itemsObjects[itemsObjects.Count - 1].group.transform.position.y + delta.y;

				// Add start offset
				float addoffset = (posAnchorStart.y - anchorCenter.transform.position.y) * 2;

				tScrollSize.y = Mathf.Max(scrollsize - addoffset + delta.y * 2, 0);
				tScrollSize.y = tScrollSize.y / anchorItems.transform.localScale.y;
				tScrollSize.y = tScrollSize.y + 10;

				tscroll.SetSize(tScrollSize * 2);
			}

			// Minimum size
			tscroll.SetSizeMinY(0);

			// Scroll reset
			if (resetScrollPos)
			{
				resetScrollPos = false;
				tscroll.ResetScroll();
			}
			else
				tscroll.Clamp();

			// Calculate positions
			if (screenBackground && itemsObjects.Count > 2)
			{
				// Original height and position are captured on the first layout only, so each
				// later layout scales from the same baseline.
				if (screenBackgroundInitScale < 0)
				{
					screenBackgroundInitScale = screenBackground.transform.localScale.y;
					screenBackgroundInitPos = screenBackground.transform.localPosition.y;
				}

				// Grows by the vertical distance from the second row's icon to the last row's
				// icon, converted to the anchor's scale.
				Bounds top = itemsObjects[1].itemIcon.renderer.bounds;
				Bounds bottom = itemsObjects[itemsObjects.Count - 1].itemIcon.renderer.bounds;

				// Scale
				float scaleDelta = screenBackgroundInitScale + Mathf.Max(top.min.y - bottom.min.y, 0) / anchorItems.transform.localScale.y;

				Vector3 tLocalScale = screenBackground.transform.localScale;
				tLocalScale.y = scaleDelta;
				screenBackground.transform.localScale = tLocalScale;

				// Pos
				float posDelta = screenBackgroundInitPos - (screenBackground.transform.localScale.y - screenBackgroundInitScale) / 2;
				Vector3 tPosition = screenBackground.transform.localPosition;
				tPosition.y = posDelta;
				screenBackground.transform.localPosition = tPosition;

				screenBackground.SendMessage("Calculate", SendMessageOptions.DontRequireReceiver);
			}


			// Description on top
			if (description.group && description.initLineSize < 0)
			{
				description.initLineSize = description.descr.renderer.bounds.size.y;
				description.initBkgScale = description.bkg.transform.localScale.y;
				description.initBkgPos = description.bkg.transform.localPosition.y;
			}

			if (description.group && !descriptionIsMessage)
				description.group.SetActive(false);


			// DescriptionShip on top
			if (descriptionShip.group && descriptionShip.initLineSize < 0)
			{
				descriptionShip.initLineSize = descriptionShip.descr.renderer.bounds.size.y;
				descriptionShip.initBkgScale = descriptionShip.bkg.transform.localScale.y;
				descriptionShip.initBkgPos = descriptionShip.bkg.transform.localPosition.y;
			}

			if (descriptionShip.group)
				descriptionShip.group.SetActive(false);
		}
	}


	/// <summary>
	/// Maps a sale sku onto its regular sku, so both share translation keys. A sku made of
	/// prefix_sale followed by X, in any letter case, becomes prefix followed by X.
	/// </summary>
	public static string GetSkuForTrl(string sku)
	{
		if (sku.StartsWith(GameIAPShop_Callbacks.prefix_sale, StringComparison.OrdinalIgnoreCase))
			sku = GameIAPShop_Callbacks.prefix + sku.Substring(GameIAPShop_Callbacks.prefix_sale.Length);

		return sku;
	}


	/// <summary>
	/// Sets texts, prices, icons and which button is enabled, based on the item type and its
	/// current availability, then passes the sku to the row's buttons.
	/// </summary>
	public virtual void UpdateItem(IAPItemObject item)
	{
		// Rows created without a template group have nothing to update.
		if (!item.group)
			return;


		// [SPECIAL STOCKERS]
		if (item.shopItem.type == IAPItemType.FreeDailyReward)
		{
			// Set names
			if (DailyReward.HaveDailyReward())
			{
				item.button.SetActive(true);
				item.buttondisabled.SetActive(false);

				// The bonus variant adds the bonus day count as a second format argument.
				if (DailyReward.HaveDailyRewardBonus())
				{
					item.name.text = Trl.GetFormat("tName_" + GetSkuForTrl(item.sku) + "_bonus", DailyReward.GetDailyRewardValue().ToString(), DailyReward.dailyRewardBonusDays.ToString());
					item.descriptionText = Trl.GetFormat("tDescription_" + GetSkuForTrl(item.sku) + "_bonus", DailyReward.GetDailyRewardValue().ToString(), DailyReward.dailyRewardBonusDays.ToString());
				}
				else
				{
					item.name.text = Trl.GetFormat("tName_" + GetSkuForTrl(item.sku), DailyReward.GetDailyRewardValue().ToString());
					item.descriptionText = Trl.GetFormat("tDescription_" + GetSkuForTrl(item.sku), DailyReward.GetDailyRewardValue().ToString());
				}

				item.price.renderer.material.color = salePriceColor;
			}
			else
			{
				item.button.SetActive(false);
				item.buttondisabled.SetActive(true);

				// When no reward is due, the unavailable text shows the one-day gold amount.
				item.name.text = Trl.GetFormat("tName_" + GetSkuForTrl(item.sku) + "_unavailable", DailyReward.dailyReward1dayGold.ToString());
				item.descriptionText = Trl.GetFormat("tDescription_" + GetSkuForTrl(item.sku) + "_unavailable", DailyReward.dailyReward1dayGold.ToString());
			}

			item.saletext.SetActive(false);
			item.price.text = item.priceDisabled.text = Trl.Get("tIAPPriceSpecialFree");
			item.price.gameObject.SetActive(true);
			item.priceDisabled.gameObject.SetActive(true);

			item.priceGold.gameObject.SetActive(false);
			item.priceGoldDisabled.gameObject.SetActive(false);

			item.iconGold.SetActive(false);
			item.iconGoldDisabled.SetActive(false);
		}

		// [Watch video]
		else if (item.shopItem.type == IAPItemType.FreeWatchRewardVideoAd)
		{
			// Set names
			if (GameAdsController.IsAvailableRewardVideoAd() && IsWatchAdvertisementRewardPossible())
			{
				item.button.SetActive(true);
				item.buttondisabled.SetActive(false);
				item.name.text = Trl.GetFormat("tName_" + GetSkuForTrl(item.sku) + "_video", GetWatchRewardVideoAdGold().ToString());
				item.descriptionText = Trl.GetFormat("tDescription_" + GetSkuForTrl(item.sku) + "_video", GetWatchRewardVideoAdGold().ToString());
				item.price.renderer.material.color = salePriceColor;
			}
			else
			{
				item.button.SetActive(false);
				item.buttondisabled.SetActive(true);
				item.name.text = Trl.GetFormat("tName_" + GetSkuForTrl(item.sku) + "_unavailable", GetWatchRewardVideoAdGold().ToString());
				item.descriptionText = Trl.GetFormat("tDescription_" + GetSkuForTrl(item.sku) + "_unavailable", GetWatchRewardVideoAdGold().ToString());
			}

			item.saletext.SetActive(false);
			item.price.text = item.priceDisabled.text = Trl.Get("tIAPPriceSpecialFree");
			item.price.gameObject.SetActive(true);
			item.priceDisabled.gameObject.SetActive(true);

			item.priceGold.gameObject.SetActive(false);
			item.priceGoldDisabled.gameObject.SetActive(false);

			item.iconGoldDisabled.SetActive(false);
		}

		// [GOLD PRICE]
		else if (item.shopItem.type == IAPItemType.GoldPrice)
		{
			// The gold price is stored as text. The row is enabled only when the player has at
			// least that much gold.
			int val = UnityScript.Lang.UnityBuiltins.parseInt(item.shopItem.price);
			if (val <= Player.GetGold())
			{
				item.button.SetActive(true);
				item.buttondisabled.SetActive(false);
			}
			else
			{
				item.button.SetActive(false);
				item.buttondisabled.SetActive(true);
			}

			item.saletext.SetActive(false);

			item.priceGold.text = item.priceGoldDisabled.text = item.shopItem.price;
			item.priceGold.gameObject.SetActive(true);
			item.priceGoldDisabled.gameObject.SetActive(true);

			item.iconGold.SetActive(true);
			item.iconGoldDisabled.SetActive(true);

			item.price.gameObject.SetActive(false);
			item.priceDisabled.gameObject.SetActive(false);


			item.name.text = Trl.Get("tName_" + GetSkuForTrl(item.sku));
			item.descriptionText = Trl.Get("tDescription_" + GetSkuForTrl(item.sku));
		}

		// [IAP]
		else
		{
			item.button.SetActive(true);
			item.buttondisabled.SetActive(false);

			// Real price
			string realPrice = GetReignRealPriceInfo(item.sku);

			// Price
			if (realPrice.Length > 0)
				item.price.text = item.priceDisabled.text = realPrice;
			else
			{
				if (IsSaleNow() && item.shopItem.salesku.Length > 0)
					item.price.text = item.priceDisabled.text = Trl.Get(item.shopItem.saleprice);
				else
					item.price.text = item.priceDisabled.text = Trl.Get(item.shopItem.price);
			}

			// Sale
			if (IsSaleNow() && item.shopItem.salesku.Length > 0)
			{
				item.saletext.SetActive(true);
				item.price.renderer.material.color = item.priceDisabled.renderer.material.color = salePriceColor;
			}
			else
				item.saletext.SetActive(false);

			item.price.gameObject.SetActive(true);
			item.priceDisabled.gameObject.SetActive(true);

			item.priceGold.gameObject.SetActive(false);
			item.priceGoldDisabled.gameObject.SetActive(false);

			item.iconGold.SetActive(false);
			item.iconGoldDisabled.SetActive(false);

			// Trl:
			item.name.text = Trl.Get("tName_" + GetSkuForTrl(item.sku));
			item.descriptionText = Trl.Get("tDescription_" + GetSkuForTrl(item.sku));
		}


		// Every button gets the sku, so its click handler can pass it back to OnClickBuy or
		// OnShowDescription.
		item.descriptionButton.SendMessage("SetParam", item.sku, SendMessageOptions.DontRequireReceiver);
		item.button.SendMessage("SetParam", item.sku, SendMessageOptions.DontRequireReceiver);
		item.buttondisabled.SendMessage("SetParam", item.sku, SendMessageOptions.DontRequireReceiver);

		if (item.itemIcon && item.shopItem.iconMaterial)
			item.itemIcon.renderer.material = item.shopItem.iconMaterial;

		item.newtext.SetActive(item.shopItem.isnew);
	}


	/// <summary>
	/// Closes to closeScreen, or to the multiplayer finish window during a revenge restart.
	/// </summary>
	public virtual void OnClickClose()
	{
		CloseShop(false, false);
	}


	/// <summary>
	/// Closes to backScreen.
	/// </summary>
	public virtual void OnClickBack()
	{
		CloseShop(false, true);
	}


	/// <summary>
	/// With a purchase pending, the first close starts a countdown of closePurchasingTimeout
	/// seconds and hides the rows. Repeat closes within the first 3 seconds are ignored. Example:
	/// with 15 s and 11 s left, 15-11=4, so the shop closes now.
	/// </summary>
	public virtual void CloseShop(bool fromTimeout, bool back)
	{
		if (description.group)
			description.group.SetActive(false);
		if (descriptionShip.group)
			descriptionShip.group.SetActive(false);
		descriptionIsMessage = false;

		if (!fromTimeout && requestingPurchase && closePurchasingTimeout > 0)
		{
			if (closeTimeout <= 0)
			{
				closeTimeout = closePurchasingTimeout;
				timeoutBack = back;
				itemInfoText.text = Trl.Get("tIAPInfoCloseWhenPurchaseNotFinished");
				itemInfoText.gameObject.SetActive(true);
				hideInfoTextTime = -1;

				for (int i = 0; i < itemsObjects.Count; i++)
					itemsObjects[i].group.SetActive(false);

				return;
			}
			else
			{
				if (closePurchasingTimeout - closeTimeout < 3)
					return;
			}
		}

		closeTimeout = 0;

		if (shopScreen)
			shopScreen.SetActive(false);

		// back chooses backScreen. Otherwise the multiplayer finish window is used during a
		// revenge restart, and closeScreen in all other cases.
		if (back)
		{
			if (backScreen)
				backScreen.SetActive(true);
		}
		else
		{
			if (MultiplayerGame.instance && MultiplayerGame.instance.IsRestartingRevenge())
				Mission_UI.GetMultiplayerFinishMissionWindow().SetActive(true);
			else
			{
				if (closeScreen)
					closeScreen.SetActive(true);
			}
		}
	}


	/// <summary>
	/// Shows the matching popup at the row's height, grows its background to fit the text and
	/// mirrors the row's button state. Ship items also get ship statistics.
	/// </summary>
	public virtual void OnShowDescription(string sku)
	{
		HideDescription();

		// Find shop item
		IAPItemObject item = FindSkuItem(sku);
		if (item == null)
			return;

		// Ship
		bool isShip = item.shopItem.sku.StartsWith(GameIAPShop_Callbacks.prefix_ship);

		// Get description
		IAPItemDescription tdescription = description;

		if (isShip)
			tdescription = descriptionShip;

		if (!tdescription.group)
			return;

		tdescription.name.text = item.name.text;
		tdescription.descr.text = item.descriptionText;
		tdescription.group.SetActive(true);
		// The text is reflowed before its bounds are measured below.
		tdescription.descr.gameObject.SendMessage("TextChanged", SendMessageOptions.DontRequireReceiver);

		// Allign bkg
		float scaleDelta = tdescription.initBkgScale + Mathf.Max(tdescription.descr.renderer.bounds.size.y - tdescription.initLineSize, 0) / anchorItems.transform.localScale.y;
		Vector3 tLocalScale = tdescription.bkg.transform.localScale;
		tLocalScale.y = scaleDelta;
		tdescription.bkg.transform.localScale = tLocalScale;

		tdescription.bkg.SendMessage("Calculate", SendMessageOptions.DontRequireReceiver);


		// Allign pos
		float position = item.group.transform.position.y;
		Vector3 tPosition = tdescription.group.transform.position;
		tPosition.y = position;
		tdescription.group.transform.position = tPosition;

		float posDelta = tdescription.initBkgPos - (tdescription.bkg.transform.localScale.y - tdescription.initBkgScale) / 2;
		tPosition = tdescription.bkg.transform.localPosition;
		tPosition.y = posDelta;
		tdescription.bkg.transform.localPosition = tPosition;


		// Button
		tdescription.button.SetActive(item.button.activeSelf);
		tdescription.buttonDisabled.SetActive(item.buttondisabled.activeSelf);

		if (tdescription.button.activeSelf)
			tdescription.button.SendMessage("SetParam", item.sku);


		// Button text
		string transText = null;
		if (item.shopItem.type == IAPItemType.FreeDailyReward)
			transText = "tIAPGet";
		else if (item.shopItem.type == IAPItemType.FreeWatchRewardVideoAd)
			transText = "tIAPGet";
		else
			transText = "tIAPBuy";

		TextMesh text;

		text = tdescription.button.GetComponentInChildren(typeof(TextMesh)) as TextMesh;
		if (text)
			text.text = Trl.Get(transText);

		text = tdescription.buttonDisabled.GetComponentInChildren(typeof(TextMesh)) as TextMesh;
		if (text)
			text.text = Trl.Get(transText);

		// Ship debug
		if (isShip)
		{
			int shipid = item.shopItem.customValInt1;
			ShipDataElement ship = ShipData.Get(shipid);
			// A missing ship id, or one that resolves to a different id, is logged, and the stats
			// are left unfilled.
			if (!ship || ship.id != shipid)
			{
				DevConsole.Log("IAP: Not found ship " + shipid + " description " + sku);
				Debug.LogError("IAP: Not found ship " + shipid + " description " + sku);
				return;
			}

			Manifest manifest = new Manifest();
			manifest.Init(eManifest.ship, shipid);

			descriptionShip.sails.text = Ship_Info.SailTextNum(manifest);
			descriptionShip.hull.text = Ship_Info.HullTextNum(manifest);
			descriptionShip.cargo.text = Ship_Info.CargoTextNum(manifest, false);
			descriptionShip.crew.text = Ship_Info.CrewTextNum(manifest);
			descriptionShip.cannons.text = Ship_Info.GunsTextNum(manifest);

			descriptionShip.speed.text = string.Empty + ship.speed.x + " kn";
			descriptionShip.sideSpeed.text = string.Empty + ship.speed.y;
			// The stored dead angle is shown doubled. Example: 30 is shown as 60°.
			descriptionShip.deadAngle.text = string.Empty + (ship.deadAngle * 2) + "°";
		}

		descriptionIsMessage = false;
	}


	/// <summary>
	/// Reuses the item popup for a plain message placed at the status text's height, with both
	/// buttons hidden. FillShopItems then keeps it open.
	/// </summary>
	public virtual void ShowMessageOnDescription(string msg)
	{
		HideDescription();

		IAPItemDescription tdescription = description;

		if (!tdescription.group)
			return;

		tdescription.name.text = string.Empty;
		tdescription.descr.text = msg;
		tdescription.group.SetActive(true);
		tdescription.descr.gameObject.SendMessage("TextChanged", SendMessageOptions.DontRequireReceiver);

		// Allign bkg
		float scaleDelta = tdescription.initBkgScale + Mathf.Max(tdescription.descr.renderer.bounds.size.y - tdescription.initLineSize, 0) / anchorItems.transform.localScale.y;
		Vector3 tLocalScale = tdescription.bkg.transform.localScale;
		tLocalScale.y = scaleDelta;
		tdescription.bkg.transform.localScale = tLocalScale;

		tdescription.bkg.SendMessage("Calculate", SendMessageOptions.DontRequireReceiver);


		// Allign pos
		float position = itemInfoText.gameObject.transform.position.y;
		Vector3 tPosition = tdescription.group.transform.position;
		tPosition.y = position;
		tdescription.group.transform.position = tPosition;

		float posDelta = tdescription.initBkgPos - (tdescription.bkg.transform.localScale.y - tdescription.initBkgScale) / 2;
		tPosition = tdescription.bkg.transform.localPosition;
		tPosition.y = posDelta;
		tdescription.bkg.transform.localPosition = tPosition;


		// Button
		tdescription.button.SetActive(false);
		tdescription.buttonDisabled.SetActive(false);

		descriptionIsMessage = true;
	}


	/// <summary>
	/// Taps within 0.2 s of a drag are ignored, so scrolling does not close the popup.
	/// </summary>
	public virtual void OnHideDescription()
	{
		if (Time.time - lastDragTime < 0.2f)
			return;

		HideDescription();
	}


	/// <summary>
	/// Hides both popups and clears the message mode.
	/// </summary>
	public virtual void HideDescription()
	{
		if (description.group && description.group.activeSelf)
			description.group.SetActive(false);
		if (descriptionShip.group && descriptionShip.group.activeSelf)
			descriptionShip.group.SetActive(false);
		descriptionIsMessage = false;
	}


	/// <summary>
	/// Marks restore done right away, so the button cannot trigger a second restore in this
	/// process.
	/// </summary>
	public virtual void OnManualRestore()
	{
		ReignRestore();
		reignRestored = true;
		if (manualRestoreButton)
			manualRestoreButton.SetActive(false);
	}


	/// <summary>
	/// True only after a successful store setup has passed all three stages.
	/// </summary>
	public virtual bool IsInitializationFinishedValid()
	{
		return reignCreated && reignCreatedValid && !waitForReignCreate && !waitForReignPriceInfos && !waitForReignRestore;
	}


	public virtual bool IsRequestingPurchase()
	{
		return requestingPurchase;
	}


	/// <summary>
	/// Starts the action for the clicked row: a store purchase, the daily reward, a reward video,
	/// or a gold deduction followed by OnPurchasedItem.
	/// </summary>
	public virtual void OnClickBuy(string sku)
	{
		IAPItemObject item = FindSkuItem(sku);
		bool updateItem = false;

		if (item == null)
			return;

		if (item.shopItem.type == IAPItemType.InAppPurchase)
		{
			DevConsole.Log("IAP: Reign.Buy " + sku);
			// Set before Buy so a close request made during the purchase starts the delayed close.
			requestingPurchase = true;

			GameAnalytics.LogAnalyticsEvent("IAP", "CashPurchaseStarted", item.shopItem.sku, 1);
			Reign.InAppPurchaseManager.MainInAppAPI.Buy(sku, ReignBuyAppCallback);
		}
		else if (item.shopItem.type == IAPItemType.FreeDailyReward)
		{
			DevConsole.Log("IAP: Get " + sku);
			if (gameCallbacks)
			{
				gameCallbacks.OnAddGoldReward(DailyReward.ConsumeDailyReward());
				UpdateItem(item);
				updateItem = true;
			}
		}
		else if (item.shopItem.type == IAPItemType.FreeWatchRewardVideoAd)
		{
			DevConsole.Log("IAP: Get " + sku);
			GameAdsController.ShowRewardVideoAd(new SkuCallback(RewardVideoAdWatchedCallback), sku);
		}
		else if (item.shopItem.type == IAPItemType.GoldPrice)
		{
			int val = UnityScript.Lang.UnityBuiltins.parseInt(item.shopItem.price);
			if (val <= Player.GetGold())
			{
				Player.AddGold(-val);
				GameAnalytics.LogAnalyticsEvent("IAP", "GoldPurchase", item.shopItem.sku, 1);
				OnPurchasedItem(item.shopItem.sku);
			}
		}

		// Update other items
		if (updateItem)
		{
			for (int i = 0; i < itemsObjects.Count; i++)
			{
				if (itemsObjects[i].shopItem.type == IAPItemType.GoldPrice)
					UpdateItem(itemsObjects[i]);
			}
		}
	}


	/// <summary>
	/// Pays the reward, records the watch time in sortable format for
	/// IsWatchAdvertisementRewardPossible, and refreshes the row if the shop is still shown.
	/// </summary>
	public virtual void RewardVideoAdWatchedCallback(string sku)
	{
		DevConsole.Log("IAP: RewardVideoAdWatchedCallback " + sku);

		int val = GetWatchRewardVideoAdGold();
		if (gameCallbacks)
			gameCallbacks.OnAddGoldReward(val);

		SetAdvertisementRewardLastWatchTime(DateTime.Now.ToString("s"));

		// Rows exist only while the shop is active, since OnDisable destroys them.
		if (gameObject.activeInHierarchy)
		{
			IAPItemObject item = FindSkuItem(sku);
			if (item != null)
				UpdateItem(item);
		}
	}


	/// <summary>
	/// True when either free gold source can be claimed now.
	/// </summary>
	public virtual bool CanShowFreeGoldTooltip()
	{
		return DailyReward.HaveDailyReward() || (IsWatchAdvertisementRewardPossible() && GameAdsController.IsAvailableRewardVideoAd());
	}


	/// <summary>
	/// Computed once per process from shopItems and PlayerPrefs dates, then cached. Without any
	/// sale sku there is never a sale.
	/// </summary>
	public virtual bool IsSaleNow()
	{
		if (checkSaleInitialized)
			return isSaleNow;


		checkSaleInitialized = true;

		if (testingSale)
		{
			isSaleNow = true;
			return isSaleNow;
		}


		// Sale
		int i = 0;
		while (i < shopItems.Count)
		{
			if (shopItems[i].salesku.Length > 0)
				break;
			++i;
		}

		// No sale sku
		if (i >= shopItems.Count)
			isSaleNow = false;

		// Check
		else
		{
			DateTime now = DateTime.Now;

			// Last sale day
			DateTime lastsaledate;

			// A sale already started today stays on for the rest of that calendar day.
			if (PlayerPrefs.HasKey("IAP_LastSaleDate"))
			{
				lastsaledate = DateTime.Parse(PlayerPrefs.GetString("IAP_LastSaleDate"));

				if (lastsaledate.Day == now.Day && lastsaledate.Month == now.Month && lastsaledate.Year == now.Year)
				{
					isSaleNow = true;
					return isSaleNow;
				}
			}
			else
			{
				// The first check stores yesterday as the last sale day. Example: with a 3-day
				// delay the first sale comes two days later, when the difference reaches 3 whole
				// days.
				lastsaledate = now.AddDays(-1);
				PlayerPrefs.SetString("IAP_LastSaleDate", lastsaledate.ToString("s"));
				PlayerPrefs.Save();
			}

			// Min day delay
			int minsaledaysdelay;

			if (PlayerPrefs.HasKey("IAP_LastPurchaseDate"))
			{
				minsaledaysdelay = salePurchasedDaysDelay;

				DateTime lastpurchase = DateTime.Parse(PlayerPrefs.GetString("IAP_LastPurchaseDate"));
				// A purchase made after the last sale restarts the wait from the purchase date.
				if (DateTime.Compare(lastpurchase, lastsaledate) > 0)
					lastsaledate = lastpurchase;
			}
			else
				minsaledaysdelay = saleNotPurchasedDaysDelay;


			TimeSpan delta = now - lastsaledate;
			// delta.Days counts whole days only, so 2 days 23 hours still counts as 2.
			if (delta.Days >= minsaledaysdelay)
			{
				isSaleNow = true;
				PlayerPrefs.SetString("IAP_LastSaleDate", DateTime.Now.ToString("s"));
			}
			else
				isSaleNow = false;
		}


		return isSaleNow;
	}


	public virtual void SetPurchaseCallback(Boo.Lang.ICallable callback)
	{
		purchaseCallback = callback;
	}


	/// <summary>
	/// Hands the matched item to gameCallbacks and records real-money purchase times for the sale
	/// delay. It then refreshes the list if the shop is shown and notifies purchaseCallback.
	/// </summary>
	public virtual void OnPurchasedItem(string sku)
	{
		DevConsole.Log("IAP: OnPurchasedItem " + sku);
		if (!gameCallbacks)
			return;


		// Shop item
		IAPShopItem item = FindSkuShopItem(sku);
		if (item == null)
		{
			Debug.LogError("OnPurchasedItem - not found sku");
			return;
		}


		// PurhaseItem call
		gameCallbacks.OnPurchasedItem(item);

		// Set last purchase time
		if (item.type == IAPItemType.InAppPurchase)
			PlayerPrefs.SetString("IAP_LastPurchaseDate", DateTime.Now.ToString("s"));

		// Update shop items
		if (shopScreen.activeSelf)
			FillShopItems();

		// Call purchase callback
		if (purchaseCallback != null)
			purchaseCallback.Call(new object[] { sku });
	}


	/// <summary>
	/// Non-consumables are applied directly, and ids missing from shopItems are dropped. Then one
	/// remaining consumable is re-bought from the store, except on the Amazon appstore, where the
	/// remaining ids are discarded.
	/// </summary>
	public virtual void StepRestorePurchasedItems()
	{
		// Purchase non-consumable
		int i = 0;
		while (i < restorePurchasedItems.Count)
		{
			string sku = restorePurchasedItems[i];

			IAPShopItem shopItem = FindSkuShopItem(sku);
			if (shopItem != null)
			{
				if (!shopItem.consumable)
				{
					DevConsole.Log("IAP: StepRestorePurchasedItems -> purchasing non-consumable" + sku);
					OnPurchasedItem(sku);
					// The index is not advanced after a removal, so the next element is checked at
					// the same position.
					restorePurchasedItems.RemoveAt(i);
					continue;
				}
			}
			else
			{
				DevConsole.Log("IAP: StepRestorePurchasedItems -> already purchased non-consumable" + sku);
				restorePurchasedItems.RemoveAt(i);
				continue;
			}

			++i;
		}


		// Buy non-consumable
		if (restorePurchasedItems.Count > 0)
		{
			if (!Platform.amazonAppstore)
			{
				string sku = restorePurchasedItems[0];
				restorePurchasedItems.RemoveAt(0);

				DevConsole.Log("IAP: StepRestorePurchasedItems -> buying non-consumable" + sku);
				requestingPurchase = true;
				Reign.InAppPurchaseManager.MainInAppAPI.Buy(sku, ReignBuyAppCallback);
			}
			else
			{
				// Clear all
				restorePurchasedItems.Clear();
			}
		}
	}


	/// <summary>
	/// Matches the sku chosen for the row, ignoring case.
	/// </summary>
	public virtual IAPItemObject FindSkuItem(string sku)
	{
		for (int i = 0; i < itemsObjects.Count; i++)
		{
			if (string.Equals(itemsObjects[i].sku, sku, StringComparison.OrdinalIgnoreCase))
				return itemsObjects[i];
		}

		return null;
	}


	/// <summary>
	/// Matches either the regular or the sale sku, ignoring case.
	/// </summary>
	public virtual IAPShopItem FindSkuShopItem(string sku)
	{
		for (int i = 0; i < shopItems.Count; i++)
		{
			if (string.Equals(shopItems[i].sku, sku, StringComparison.OrdinalIgnoreCase) || string.Equals(shopItems[i].salesku, sku, StringComparison.OrdinalIgnoreCase))
				return shopItems[i];
		}

		return null;
	}


	/// <summary>
	/// Registers every real-money product and its sale variant with the store, once per process.
	/// With noIAPshop set it reports success without contacting any store.
	/// </summary>
	public virtual void InitReign()
	{
		if (reignInitialized)
			return;
		reignInitialized = true;


		if (Platform.noIAPshop)
		{
			reignCreatedValid = true;
			reignCreated = true;
			return;
		}


		// Shop products
		allIAPShopItems.Clear();
		gameCallbacks.FillAllIAPShopItems(allIAPShopItems);


		// Create ids
		List<Reign.InAppPurchaseID> ids = new List<Reign.InAppPurchaseID>();
		for (int i = 0; i < allIAPShopItems.Count; i++)
		{
			if (allIAPShopItems[i].type != IAPItemType.InAppPurchase)
			{
				Debug.LogError("FillAllIAPShopItems - only InAppPurchase");
				continue;
			}

			float val = 0;
			// Prices are parsed with the invariant culture. Text that cannot be parsed becomes 0.
			float.TryParse(allIAPShopItems[i].price, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out val);

			ids.Add(new Reign.InAppPurchaseID(
				allIAPShopItems[i].sku,
				(decimal)val,
				"$",
				allIAPShopItems[i].consumable ? Reign.InAppPurchaseTypes.Consumable : Reign.InAppPurchaseTypes.NonConsumable));

			// Sale
			if (allIAPShopItems[i].salesku.Length > 0)
			{
				val = 0;
				float.TryParse(allIAPShopItems[i].saleprice, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out val);

				ids.Add(new Reign.InAppPurchaseID(
					allIAPShopItems[i].salesku,
					(decimal)val,
					"$",
					allIAPShopItems[i].consumable ? Reign.InAppPurchaseTypes.Consumable : Reign.InAppPurchaseTypes.NonConsumable));
			}
		}

		// The same id list is handed to every store back-end, and only the one for the running
		// platform takes effect.
		Reign.InAppPurchaseID[] ids_array = ids.ToArray();


		// Setup

		Reign.InAppPurchaseDesc desc = new Reign.InAppPurchaseDesc();

		// Testing mode
		desc.Testing = testingShop;

		desc.Editor_InAppIDs = ids_array;

		// Windows Desktop, Windows Phone & Silverlight
		desc.WinRT_InAppPurchaseAPI = Reign.InAppPurchaseAPIs.Store;
		desc.WinRT_MicrosoftStore_InAppIDs = ids_array;
		desc.WP8_InAppPurchaseAPI = Reign.InAppPurchaseAPIs.Store;
		desc.WP8_MicrosoftStore_InAppIDs = ids_array;

		// Blackberry
		desc.BB10_InAppPurchaseAPI = Reign.InAppPurchaseAPIs.BlackBerryWorld;
		desc.BB10_BlackBerryWorld_InAppIDs = ids_array;

		// iOS
		desc.iOS_InAppPurchaseAPI = Reign.InAppPurchaseAPIs.AppleStore;
		desc.iOS_AppleStore_InAppIDs = ids_array;
		desc.iOS_AppleStore_SharedSecretKey = string.Empty;

		// Android
		if (Platform.amazon)
			desc.Android_InAppPurchaseAPI = Reign.InAppPurchaseAPIs.Amazon;
		else
			desc.Android_InAppPurchaseAPI = Reign.InAppPurchaseAPIs.GooglePlay;

		desc.Android_GooglePlay_InAppIDs = ids_array;
		desc.Android_GooglePlay_Base64Key = googlePlayKey;

		desc.Android_Amazon_InAppIDs = ids_array;

		desc.Android_Samsung_InAppIDs = ids_array;
		desc.Android_Samsung_ItemGroupID = string.Empty;


		// Reign initialize

		Reign.InAppPurchaseManager.Init(desc, ReignCreatedCallback);
	}


	/// <summary>
	/// Static because it only sets the shared flags, which Update polls on the main loop.
	/// </summary>
	private static void ReignCreatedCallback(bool succeeded)
	{
		DevConsole.Log("IAP: ReignCreatedCallback: " + succeeded);
		reignCreatedValid = succeeded;
		reignCreated = true;
	}


	/// <summary>
	/// First awards purchases that were interrupted earlier, then asks the store to restore owned
	/// items.
	/// </summary>
	private void ReignRestore()
	{
		if (Platform.noIAPshop)
		{
			reignRestored = true;
			return;
		}


		// Awards
		DevConsole.Log("IAP: AwardInterruptedPurchases");
		Reign.InAppPurchaseManager.MainInAppAPI.AwardInterruptedPurchases(ReignAwardInterruptedPurchase);

		// Restore
		DevConsole.Log("IAP: ReignRestore");
		Reign.InAppPurchaseManager.MainInAppAPI.Restore(ReignRestoreAppsCallback);
	}


	/// <summary>
	/// Called for each restored id. Only ids that the purchase API knows and that succeeded are
	/// queued. In manual mode, each call rebuilds the popup message from the whole queue.
	/// </summary>
	private void ReignRestoreAppsCallback(string inAppID, bool succeeded)
	{
		DevConsole.Log("IAP: ReignRestoreAppsCallback: " + inAppID + " -> " + succeeded);
		reignRestored = true;

		int index = Reign.InAppPurchaseManager.MainInAppAPI.GetAppIndexForAppID(inAppID);
		if (index != -1)
		{
			DevConsole.Log("IAP: Restore Status: " + inAppID + ": " + succeeded + " Index: " + index);
			if (succeeded)
			{
				DevConsole.Log("IAP: Restore -> add to restorePurchasedItems " + inAppID);
				restorePurchasedItems.Add(inAppID);
			}
		}


		// Debug out
		if (IsManualRestore())
		{
			string restoreListText = null;

			if (restorePurchasedItems.Count > 0)
			{
				restoreListText = Trl.Get("tIAPManualRestoreMsgRestoredItems");
				for (int i = 0; i < restorePurchasedItems.Count; i++)
					restoreListText += "\n" + "   " + Trl.Get("tName_" + GetSkuForTrl(restorePurchasedItems[i]));
			}
			else
				restoreListText = Trl.Get("tIAPManualRestoreMsgNoItems");

			ShowMessageOnDescription(restoreListText);
		}
	}


	private void ReignGetProductsInfo()
	{
		if (Platform.noIAPshop)
		{
			reignPriceInfos = new Reign.InAppPurchaseInfo[0];
			return;
		}

		DevConsole.Log("IAP: ReignGetProductsInfo");
		Reign.InAppPurchaseManager.MainInAppAPI.GetProductInfo(ReignProductInfoCallback);
	}


	/// <summary>
	/// A failed request still stores an empty array, so Update leaves the price stage and rows fall
	/// back to translated prices.
	/// </summary>
	private void ReignProductInfoCallback(Reign.InAppPurchaseInfo[] priceInfos, bool succeeded)
	{
		DevConsole.Log("IAP: ReignGetProductsInfo succeeded=" + succeeded + " itemsCount=" + (priceInfos == null ? -1 : priceInfos.Length));

		if (succeeded)
			reignPriceInfos = priceInfos;
		else
			reignPriceInfos = new Reign.InAppPurchaseInfo[0];
	}


	/// <summary>
	/// Returns the store's formatted price for an exact, case-sensitive id match, or an empty
	/// string when none is found.
	/// </summary>
	public virtual string GetReignRealPriceInfo(string sku)
	{
		if (Platform.noIAPshop)
			return string.Empty;

		for (int i = 0; i < reignPriceInfos.Length; i++)
		{
			if (reignPriceInfos[i].ID == sku)
				return reignPriceInfos[i].FormattedPrice;
		}

		return string.Empty;
	}


	/// <summary>
	/// Finishes a purchase interrupted in an earlier session, when the store reports success.
	/// </summary>
	private void ReignAwardInterruptedPurchase(string inAppID, bool succeeded)
	{
		int index = Reign.InAppPurchaseManager.MainInAppAPI.GetAppIndexForAppID(inAppID);
		DevConsole.Log("IAP: ReignAwardInterruptedPurchase: " + inAppID + "\n Success: " + succeeded + "\n Index: " + index);


		if (succeeded)
		{
			GameAnalytics.LogAnalyticsEvent("IAP", "CashPurchaseFinished", inAppID, 1);
			OnPurchasedItem(inAppID);
		}
	}


	private void ReignBuyAppCallback(string inAppID, string receipt, bool succeeded)
	{
		int index = Reign.InAppPurchaseManager.MainInAppAPI.GetAppIndexForAppID(inAppID);
		DevConsole.Log("IAP: ReignBuyAppCallback: " + inAppID + "\n Success: " + succeeded + "\n Index: " + index);

		// Cleared whether or not the purchase succeeded. This lets a delayed close finish and the
		// next restore step run.
		requestingPurchase = false;

		if (succeeded)
		{
			GameAnalytics.LogAnalyticsEvent("IAP", "CashPurchaseFinished", inAppID, 1);
			OnPurchasedItem(inAppID);
		}
	}


	/// <summary>
	/// Reward videos are allowed unless the platform disables them. The last watch must also be at
	/// least the configured minutes ago, and a first watch is always allowed.
	/// </summary>
	public static bool IsWatchAdvertisementRewardPossible()
	{
		if (Platform.noRewardAds)
			return false;

		string lastWatch = GetAdvertisementRewardLastWatchTime();
		if (lastWatch.Length == 0)
			return true;

		DateTime ld = DateTime.Parse(lastWatch);
		TimeSpan cd = DateTime.Now - ld;
		return cd.TotalMinutes >= GetWatchRewardVideoAdDelayInMinutes();
	}


	/// <summary>
	/// Returns an empty string when no video has been watched yet.
	/// </summary>
	public static string GetAdvertisementRewardLastWatchTime()
	{
		if (PlayerPrefs.HasKey("DailyReward_LastAdvTime"))
			return PlayerPrefs.GetString("DailyReward_LastAdvTime");
		else
			return string.Empty;
	}


	public static void SetAdvertisementRewardLastWatchTime(string val)
	{
		PlayerPrefs.SetString("DailyReward_LastAdvTime", val);
	}
}
