/*
 * Shows a clickable promo image and fetches its target link and picture from a remote config.
 * Start shows a bundled default picture and starts a request for the config. A complete reply
 * replaces the store link, ad network and mode, then downloads the remote picture. A short reply
 * or a request error falls back to the inspector defaults instead. A pointer press opens whatever
 * store link the fields hold at that moment.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;



public class Promo	:	MonoBehaviour	,	IPointerDownHandler	{
		
		/// <summary>
		/// The game id is appended directly to this base, so with GameID 65 the request ends in
		/// "game=65".
		/// </summary>
		private string ServerPath	= "http://promo.example/adz/_call.php?game=";
		
		/// <summary>
		/// Sent as the only query value of the config request.
		/// </summary>
		public int GameID	=	65;//Change in inspector
		public GameObject AutoPromoPrefab;
		public string AutoPromoPicture;
		public string AutoPromoMarketUrl	=	"https://play.google.com/store/apps/details?id=com.example.actionmovie";
		
		/// <summary>
		/// Overwritten by the remote config or by defaultAdNetwork once the request finishes.
		/// </summary>
		public string CurrentAdNetwork	=	"ad";
		/// <summary>
		/// Set to "0" on both fallback paths; otherwise holds the fifth "###" field as received.
		/// </summary>
		public string ModeAgressif;
		
		/// <summary>
		/// Cleared only when the config request itself fails; loadDistantPromoPic checks it before
		/// using a downloaded texture.
		/// </summary>
		public bool hasNetwork	=	true;
		public float Delay;
		
		public string defaultAdNetwork;
		public string defaultMarketUrl;
		
		private Texture defaultTexture;
		private MeshRenderer BtMoreMeshRender;
		private bool hasClicked;
		
		void Start ()	{
		// The coroutine runs up to its first yield on the WWW request, so the default picture set
		// next is in place before any reply arrives.
		StartCoroutine("GetDistantConfig");
		// Loaded from a Resources folder; the RawImage must be on the same GameObject.
		gameObject.GetComponent<UnityEngine.UI.RawImage>().texture	=	Resources.Load("DefaultPromoPic") as Texture;
		}

		IEnumerator GetDistantConfig(){
			
			// Builds the request from ServerPath followed by the GameID number.
			WWW	www	=	new WWW (ServerPath+GameID);
			yield	return	www;
				if (www.error == null)	{
					string	ts	=	www.text;
					string[] delimiters	= new string[]{"###"};
					
					// Splits on the literal "###" keeping empty fields, so field positions stay
					// fixed even when one is blank.
					System.Collections.ArrayList arr	=	new System.Collections.ArrayList(ts.Split(delimiters, System.StringSplitOptions.None));
					// At least five fields are needed; field 0 is never read, and fields 1 to 4
					// fill the link, picture, network and mode. For example
					// "v###link###pic###net###1" passes with exactly five fields.
					if (arr.Count > 4)	{
						AutoPromoMarketUrl	=	arr[1] as string;
						
						AutoPromoPicture	=	arr[2] as string;
						
						CurrentAdNetwork	=	arr[3] as string;
						
						ModeAgressif	=	arr[4] as string;
						
						// The picture is downloaded only on this path, so after a failed or short
						// config the default picture stays.
						StartCoroutine(loadDistantPromoPic());
					}	else	{
						// A reply with four or fewer fields is handled like an outage, except
						// hasNetwork stays true.
						Debug.Log("Promo config incomplete");
						AutoPromoMarketUrl	=	defaultMarketUrl;
						CurrentAdNetwork	=	defaultAdNetwork;
						ModeAgressif	=	"0";
					}
				}	else	{
					Debug.Log("WWW Error: "+ www.error);
					hasNetwork	=	false;
					AutoPromoMarketUrl	=	defaultMarketUrl;
					CurrentAdNetwork	=	defaultAdNetwork;
					ModeAgressif	=	"0";
				}
		}
		

		private WWW loadedtexture;
		
		
		/// <summary>
		/// Swaps the RawImage texture for the downloaded picture, or puts the default picture back
		/// if hasNetwork is false or the download failed.
		/// </summary>
		IEnumerator loadDistantPromoPic()	{
			loadedtexture	=	new WWW("http://"+AutoPromoPicture);
			Debug.Log("Loading assigné"+AutoPromoPicture);
			yield	return loadedtexture;
			Debug.Log("texture Chargée");
			if(hasNetwork && loadedtexture.error == null){
				gameObject.GetComponent<UnityEngine.UI.RawImage>().texture	=	loadedtexture.texture;              
				Debug.Log("Network Loading External promo pic");
			}	else	{
				gameObject.GetComponent<UnityEngine.UI.RawImage>().texture	=	Resources.Load("DefaultPromoPic") as Texture;      
				Debug.Log("No Network assignin default promo pic");
			}
		}
		

		/// <summary>
		/// Opens the current store link, which is the inspector value until the config reply
		/// arrives.
		/// </summary>
		public void OnPointerDown(PointerEventData eventData)	{
			Application.OpenURL(AutoPromoMarketUrl);
			
		}
		
			void Update () {
		}
        
        
        }
