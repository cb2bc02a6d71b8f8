/*
 * Binds a UI or TextMeshPro text component to localized strings from LocalizationManager and keeps
 * it current. On start in play mode it caches whichever text component sits on the same object,
 * waits until the manager has finished loading, subscribes to locale-change events and shows the
 * text for its resource id. Each setter records how the text was produced (raw text, plain id, id
 * with object arguments, or id with id arguments). UpdateLocalization replays that record after
 * swapping the font asset, so a locale change re-renders the same content in the new language.
 * Editor-facing properties can only be changed outside play mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LANNOLIX.EventDispatch;
using UnityEngine.UI;
using LANNOLIX.Commands;
using TMPro;
using UnityEngine.Serialization;

namespace LANNOLIX.Localization
{ 
	[ExecuteInEditMode]
	public class LocText : MonoBehaviour 
	{
        public enum Locale
        {
            en,
            jp,
            fr,
            es,
            de,
            ptbr,
            it,
            es_la,
            pseudoloc
        }

        private static Dictionary<string, Shader> _textShaders = new Dictionary<string, Shader>();

        [SerializeField]
        private string _currentFontShaderName;

        [SerializeField]
        private string _startResourceId;

        public static string Blank { get { return "-"; } }

		public string currentFontShaderName { get { return _currentFontShaderName; } }
		public string startResourceId { get { return _startResourceId; } }

		public string currentFontName
		{
			get
			{
				if (textMeshPro)
					return textMeshPro.font.name;
				else if (uiText)
					return uiText.font.name;
				else
					return "(null)";
			}
		}

        private string _currentResourceId = null;

        private bool _setDirectly = false;
        private string[] _currentArgs = null;
        private object[] _currentObjects = null;

        [FormerlySerializedAs("_fontAssetName")] [SerializeField] private string _editorPreviewFontAssetName;
        [SerializeField] private string _startFontAsset;
		
		[SerializeField] private Locale _locale = Locale.en;
		[SerializeField] private string _locTextStyle;



        #region Bound Properties

        /// <summary>
        /// Starting Font
        /// </summary>
        public string startFontAsset { get { return _startFontAsset; } }
        public string editorPreviewFontAssetName { get { return _editorPreviewFontAssetName; } }

        public string resourceId
        {
            get
            {
                return Application.IsPlaying(this) ? (_currentResourceId != null ? _currentResourceId : _startResourceId) : _startResourceId;
            }
            set
            {   
                if(!Application.IsPlaying(this))
                {
                    _startResourceId = value;
                }
                else
                {   
                    Debug.LogWarning("Cannot Set resourceId at runtime");
                }
            }
        }

        public Locale locale
        {
            get { return _locale; }
            set
            {
                if (!Application.IsPlaying(this))
                {
                    _locale = value;
                }
                else
                {
                    Debug.LogWarning("Cannot Set Locale For Text Field At Runtime");
                }
            }
        }

        public string locTextStyle
        {
            get { return _locTextStyle; }
            set
            {
                // Outside play mode the style name is also copied into _startFontAsset, so the
                // style doubles as the font key that UpdateFontAsset looks up.
                if (!Application.IsPlaying(this))
                {
                    _locTextStyle = value;
                    _startFontAsset = value;
                }
                else
                {
                    Debug.LogWarning("Cannot Set Text Style for Text at runtime");
                }
            }
        }

        #endregion

        #region Computational Properties

        /// <summary>
        /// Unassigned is implicitly 0. The other members are powers of two.
        /// </summary>
        public enum UnderlyingType
        {
            Unassigned,
            TextMeshPro3D = 1,
            TextMeshProUGUI = 2,
            UIText = 4
        }

        public UnderlyingType underlyingType
        {
            get
            {
                // TextMeshPro is checked before UI Text, so an object carrying both reports a
                // TextMeshPro type. TextMeshProUGUI is the canvas subclass, and any other TMP_Text
                // counts as 3D.
                if (textMeshPro)
                {
                    return textMeshPro is TextMeshProUGUI ? UnderlyingType.TextMeshProUGUI : UnderlyingType.TextMeshPro3D;
                }
                else if (uiText)
                {
                    return UnderlyingType.UIText;
                }
                else
                {
                    return UnderlyingType.Unassigned;
                }
            }
        }

        /// <summary>
        /// Caches the components lazily if neither has been found yet, for example when this is
        /// called before Start. It prefers TextMeshPro and otherwise returns the UI Text reference,
        /// which is null when the object has neither.
        /// </summary>
        public MaskableGraphic GetGraphic()
        {
            if (!textMeshPro && !uiText)
            {
                Initialize();
            }

            if(textMeshPro)
            {
                return textMeshPro;
            }
            else
            {
                return uiText;
            }
        }

        public bool HasLayoutElement()
        {
            if (!textMeshPro && !uiText)
            {
                Initialize();
            }

            if (textMeshPro)
            {
                return textMeshPro is ILayoutElement;
            }
            else
            {
                // The implicit Unity bool conversion of the Text reference makes this true only
                // when a UI Text component exists.
                return uiText;
            }
        }

        public ILayoutElement GetLayoutElement()
        {
            if (!textMeshPro && !uiText)
            {
                Initialize();
            }

            if (textMeshPro)
            {
                if (textMeshPro is ILayoutElement layoutElement)
                {
                    return layoutElement;
                }
            }
            
            // Reached when there is no TextMeshPro, or when it is not an ILayoutElement. The UI
            // Text reference is returned as is, including null.
            return uiText;
        }

        public TMP_Text TMPro { get { return textMeshPro; } }

        Text uiText; 
        TMP_Text textMeshPro;
        public string CurrentText
        {
            // Unlike the other accessors, this does not call Initialize first. It reads
            // TextMeshPro when it is cached and UI Text otherwise.
            get
            {
                if (textMeshPro != null)
                    return textMeshPro.text;
                else
                    return uiText.text;
            }
        }

        private IParamCommand<CommandEvent<LocalizationEvent>> _onLocaleChange;

        public bool isTMPNull { get { return textMeshPro == null; } }
        public bool isUITextNull { get { return uiText == null; } }

        #endregion

        /// <summary>
        /// Looks up both component types on this object. If both are present, TextMeshPro wins in
        /// every later method.
        /// </summary>
        void Initialize()
        {
            textMeshPro = GetComponent<TMP_Text>();
            uiText = GetComponent<Text>();
        }

        private IEnumerator Start()
        {
            // Runs in edit mode as well, because of ExecuteInEditMode. That way the editor
            // accessors find the components without needing play mode.
            Initialize();

            if (Application.IsPlaying(this))
            {
                // Polls once per frame. Subscribing or resolving strings before the manager has
                // finished loading would have nothing to look up.
                while (LocalizationManager.Instance == null || LocalizationManager.Instance.loadingStatus != LoadingStatus.Loaded)
                {
                    yield return null;
                }

                // The callback receives the component as self and refreshes both the font and the
                // text. OnDestroy unsubscribes and recycles this listener.
                _onLocaleChange = EventListener<LocalizationEvent>.Obtain(this, (LocText self,CommandEvent<LocalizationEvent> evt) =>
                {
                    self.UpdateLocalization();
                });

                LocalizationManager.Instance.Subscribe(LocalizationEvent.LOCALE_CHANGE, _onLocaleChange);

                // With no resource id configured, the component is treated as holding direct text,
                // so locale updates keep whatever text it already shows. It is OR-ed in, so an
                // earlier SetTextDirect stays in force.
                _setDirectly |= string.IsNullOrEmpty(resourceId);

                UpdateLocalization();
            }

        }

		// Updates the text to show the current locale's text if one exists
		public void UpdateLocalization(bool updateTextOnly = false)
		{
			// Pass updateTextOnly as true to skip the font swap and only re-resolve the string.
			if(!updateTextOnly)
			{
				UpdateFontAsset ();                
            }

            // The last setter is replayed in priority order: id arguments, then object arguments,
            // then the plain id. For example, after SetTextByIDFormat("score", 10), a locale
            // change re-formats 10 into the new language's "score" string.
            if (!_setDirectly)
            {
                if(_currentArgs!=null)
                {
                    SetTextByIDFormatIDs(resourceId, _currentArgs);
                }
                else if(_currentObjects!=null)
                {   
                    SetTextByIDFormat(resourceId, _currentObjects);
                }
                else
                {
                    SetTextByID(resourceId);
                }
            }
		}

        void OnDestroy()
        {
            // The listener exists only if Start got as far as subscribing, so both checks guard
            // the unsubscribe.
            if(LocalizationManager.Instance!=null)
            {
                if(_onLocaleChange!=null)
                {
                    LocalizationManager.Instance.Unsubscribe(LocalizationEvent.LOCALE_CHANGE, _onLocaleChange);
                    _onLocaleChange.Recycle();
                }
            }
        }

		/// <summary>
		/// Builds a locale key from the enum name: es_la becomes "es-la" and every other member is
		/// just lowercased, so ptbr gives "ptbr" and pseudoloc gives "pseudoloc".
		/// </summary>
		private string LocIdFromLocale(Locale locale)
		{
			if (locale == Locale.es_la) return "es-la";
			else return locale.ToString ().ToLower ();
		}

		/// <summary>
		/// Only TextMeshPro text gets a font swap. The font key is the override name when it is
		/// non-blank, else startFontAsset.
		/// </summary>
		public void UpdateFontAsset(string overrideAssetName = "")
		{
            if (textMeshPro)
			{
                string fontName = string.IsNullOrWhiteSpace(overrideAssetName) ? startFontAsset : overrideAssetName;

                TMP_FontAsset newAsset = null;

                Object fontAssetObj;
                // The manager is only asked while playing. In edit mode newAsset stays null and
                // the error branch logs.
                if (Application.IsPlaying(this) && LocalizationManager.Instance.GetFontAsset(fontName, out fontAssetObj))
                {
                    newAsset = fontAssetObj as TMP_FontAsset;
                }

                if (newAsset)
				{
                    // The material name is captured before the font is assigned, so the code can
                    // compare it afterwards and tell whether the assignment replaced the material.
                    var currentSharedMaterialName = textMeshPro.fontSharedMaterial.name;

                    textMeshPro.font = newAsset;

                    bool isDifferentMaterial = !string.Equals(textMeshPro.fontSharedMaterial.name, currentSharedMaterialName, System.StringComparison.OrdinalIgnoreCase);
                    // This checks whether the old material name contains the new asset's name. For
                    // example, old material "Body SDF Outline" and new asset "Body SDF" match, so
                    // if the font change swapped in a different material, the manager's material
                    // called "Body SDF Outline" is put back.
                    bool materialStartsWithAssetName = currentSharedMaterialName.IndexOf(newAsset.name) > -1;

                    Material mat;
                    bool hasMaterial = LocalizationManager.Instance.GetFontMaterial(currentSharedMaterialName, out mat);
                    if (isDifferentMaterial && materialStartsWithAssetName && hasMaterial)
                    {         
                        textMeshPro.fontSharedMaterial = mat;
                    }

                }
                else
                {
                    Debug.LogError("No Font Exists for " + fontName + " this locale");
                }
            }
		}


		/// <summary>
		/// Shows literal text and marks it as direct, so UpdateLocalization leaves it alone on
		/// later locale changes.
		/// </summary>
		public void SetTextDirect(string value)
		{
            _setDirectly = true;
            _currentResourceId = "";

            UpdateTextComponent(value);        
		}

        //sets the text of the text component at a value when passed a given resourceID
		public void SetTextByID(string resourceID)
		{
			// Clearing both argument arrays makes later refreshes replay this as a plain id
			// lookup.
			string localizedValue = LocalizationManager.Instance.GetString(resourceID);
            
            _setDirectly = false;
            _currentResourceId = resourceID;
            _currentArgs = null;
            _currentObjects = null;
            UpdateTextComponent(localizedValue);
		}

        /// <summary>
        /// Blanks the text without marking it direct. Later refreshes therefore still go through a
        /// lookup, now with the empty id.
        /// </summary>
        public void ClearText()
        {
            _setDirectly = false;
            _currentResourceId = "";
            UpdateTextComponent("");
        }

		public void SetTextByIDFormat(string resourceID, params object[] args)
		{
			string formatString;
            // With null or empty args, the raw localized string is shown without going through
            // string.Format, so any braces in it appear unchanged. For example, "Score: {0}" with
            // args {10} becomes "Score: 10".
            if(args!=null &&args.Length > 0)
            {
			    formatString = string.Format(LocalizationManager.Instance.GetString(resourceID), args);
            }
            else
            {
                formatString = LocalizationManager.Instance.GetString(resourceID);
            }

            _setDirectly = false;
            _currentResourceId = resourceID;
            _currentArgs = null;
            // Keeps the object arguments for replay and clears the id arguments, which
            // UpdateLocalization would otherwise replay first.
            _currentObjects = args;
            UpdateTextComponent(formatString);
		}

        /// <summary>
        /// Each argument is itself a resource id and is localized before formatting. For example,
        /// "{0} vs {1}" with ids for red and blue inserts both translated names, and a later locale
        /// change re-translates all three strings.
        /// </summary>
        public void SetTextByIDFormatIDs(string resourceID, string[] args)
        {
            object[] localizedObjects = new object[args.Length];

            for(int i = 0; i < args.Length; i++)
            {
                localizedObjects[i] = LocalizationManager.Instance.GetString(args[i]);
            }

            string formatString = string.Format(LocalizationManager.Instance.GetString(resourceID), localizedObjects);

            _setDirectly = false;
            _currentResourceId = resourceID;
            _currentArgs = args;
            UpdateTextComponent(formatString);
        }

        /// <summary>
        /// Writes to TextMeshPro when it is present, else to UI Text. It does nothing if the object
        /// has neither.
        /// </summary>
        private void UpdateTextComponent(string withString)
        {

            if (!textMeshPro && !uiText)
            {
                Initialize();
            }

            if (textMeshPro)
            {
                textMeshPro.text = withString;
            }
            else if(uiText)
            {
                uiText.text = withString;
            }
        }
    }
}
