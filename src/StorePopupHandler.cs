/*
 * Store popup that lists purchasable packs, runs purchases and restores, and shows the coin
 * balance. Invalidate decides which StoreItem entries are visible and stacks them in the scroll
 * area. currentCoin holds the target balance, and Update animates the displayed number toward it.
 * After a purchase the wallet is saved, the list is laid out again and the target is refreshed, so
 * the label counts up.
 */
using UnityEngine;

using PriveLio;
using PriveLio.Diagnostics;
using PriveLio.Store;

public class StorePopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
{
	public Camera	cam;
	public tk2dTextMesh 	coin;
	public tk2dUIScrollableArea scroll;
	public StoreItem[] storeItems;
	
	tk2dTextWrap<int>	txCurrentCoin;
	int currentCoin;
	
	//----------------------------------
	void Awake()
	{
		Director.InspectPublicField( this );

		txCurrentCoin = new tk2dTextWrap<int>( coin, currentCoin, string.Empty );
		// Groups thousands, so 12345 shows as 12,345.
		txCurrentCoin.SetCustomConverter( ( int val ) => string.Format( "{0:#,###0}", val ) );
	}

	void Update()
	{
		UpdateCoin();
	}
	public void DoDataExchange()
	{
	}

	public void OnEnterPopup( object param )
	{
		// The target and the displayed value are set equal, so opening shows the balance without
		// counting.
		currentCoin = Wallet.GetItemCount( "coin" );
				
		txCurrentCoin.Value = Wallet.GetItemCount( "coin" );
		Invalidate();	
		BMSoundHelper.Play( "popup" );
	}

	public void OnLeavePopup()
	{
	}

	//----------------------------------------------
	void OnEscape()
	{
		Scene.ClosePopup();
	}
	
	
	void SetCurrentCoin()
	{
		currentCoin = Wallet.GetItemCount( "coin" );
	}
	
	void OnClickClose( tk2dUIItem item )
	{
		BMSoundHelper.Play( "button_click" );
		Scene.ClosePopup();
	}
	
	void OnClickStoreItem( tk2dUIItem item )
	{
		// The clicked item must sit under a GameObject that has a StoreItem; its store name picks
		// the shop entry.
		var sender = item.transform.parent.GetComponent<StoreItem>();
		var storeName = sender.GetStoreName();
		var shopItem = Context.UncleBill.GetShopItemByID( storeName );

		Debugger.Assert( sender != null, 
			"shopitem not found : " + item.transform.parent.name );

		Scene.LockWithMsg( "Loading..." );
		UncleBill.AskForBuy( shopItem.GetPriceID(), shopItem.consumable, 
			( bool success ) => 
			{
				Scene.UnlockWithMsg();
				if( success )
				{
					// Only the first reward of the shop item is granted.
					Wallet.Gain( shopItem.rewards[ 0 ].itemId, shopItem.rewards[ 0 ].count, "iap" );
					Wallet.Save();
					Invalidate();
					SetCurrentCoin();
					
					//because wallet gain change bad sprite.
					if( BannerAnchor.BannerActive ) 
					{
					    BannerAnchor.BannerActive = false;
    					Context.BADManager.DestroyAdManager();
					}
				}
			} );
		BMSoundHelper.Play( "button_click" );
	}

	void OnClickRestore( tk2dUIItem item )
	{
		Scene.BlockWithMsg( "Loading", cam );
		UncleBill.RestoreAllPurchases( ( string[] items ) => 
		{
			Scene.UnBlock( cam );
			if( items != null )
			{
				foreach( var priceID in items )
				{				
					var shopItem = Context.UncleBill.GetShopItemByPriceID( priceID );
					if( shopItem != null && !shopItem.consumable )
					{
						// A non-consumable is granted again only when the wallet holds none of its
						// first reward.
						var package = shopItem.rewards[ 0 ];
						var inventoryItem = Wallet.Get( package.itemId );
						if( inventoryItem == null || 
							inventoryItem.count == 0 )
						{
							Wallet.Gain( shopItem, "restore" );
							Wallet.Save();
						}
					}					
					else
					{
						Debug.Log( "UncleBill.UpdateInventory Skipping Item : " + priceID );
					}																			
				}
			}
			
			// Marked as restored after every callback, even when no items come back.
			PlayerPrefs.SetInt( "PriveLioPlatform.UncleBill.Restored", 1 );
		} );
	}
	
	void Invalidate()
	{
		var curCnt = 0;
		Vector3 offset = new Vector3(0f, 0.05f, 0f);

		for( int i = 0; i < storeItems.Length; ++i )
		{
			var shopItem = Context.UncleBill.GetShopItemByID( storeItems[ i ].GetStoreName() );
			
			// Consumables always show; non-consumables show only while the wallet holds none of
			// their first reward.
			if( shopItem.consumable || 
				!shopItem.consumable && 
				Wallet.GetItemCount( shopItem.rewards[0].itemId ) <= 0 )
			{
				storeItems[i].transform.localPosition = offset;
				curCnt++;
				// Entries stack downward 1.875 apart from y = 0.05. With four visible, the content
				// length is 4 * 1.875 + 0.2 = 7.7.
				offset.y -= 1.875f;
				storeItems[i].gameObject.SetActive( true );							
			}
			else
			{
				storeItems[i].gameObject.SetActive( false );			
			}
		}
		scroll.ContentLength = curCnt * 1.875f + 0.2f;
	}
	
	void UpdateCoin()
	{
		if( txCurrentCoin.Value != currentCoin )
		{
			// Moves 10% of the gap per frame, but at least 1. Going from 0 toward 1000 steps +100,
			// then +90; a gap of 5 steps by 1.
			float diff = ( currentCoin - txCurrentCoin.Value ) * 0.1f;
			if( Mathf.Abs( diff ) < 1f )
				diff = Mathf.Sign( diff );
			txCurrentCoin.Value += (int)diff;
		}
	}
}
