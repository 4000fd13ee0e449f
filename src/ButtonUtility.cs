/*
 * Wraps a button GameObject so its enabled state can be toggled and its sprites swapped. A nested
 * cache looks up the collider, image button, background sprite and label on first access and keeps
 * the result, including a missing one, so later calls don't search again. The constructor records
 * the image button's normal and pressed sprite names. The setters overwrite those names, and the
 * ChangeTo methods copy one of them into both the button's normalSprite and its target sprite.
 */
using UnityEngine;

public class ButtonUtility
{
    /// <summary>
    /// Each property pairs a field with a checked flag because null is a valid lookup result;
    /// without the flag, a missing component would be searched for on every access.
    /// </summary>
    public class ComponentCache
    {
        private BoxCollider _collider;

        private bool _colliderChecked;

        private UIImageButton _imageButton;

        private bool _imageButtonChecked;

        private UISprite _bgSprite;

        private bool _bgSpriteChecked;

        private UILabel _label;

        private bool _labelChecked;

        /// <summary>
        /// Target is read through the owner at lookup time, so reassigning Target after a component
        /// was cached does not refresh that component.
        /// </summary>
        private ButtonUtility _outer;

        public BoxCollider Collider
        {
            get
            {
                if (!_colliderChecked)
                {
                    _collider = _outer.Target.GetComponent<BoxCollider>();
                    _colliderChecked = true;
                }
                return _collider;
            }
        }

        public UIImageButton ImageButton
        {
            get
            {
                if (!_imageButtonChecked)
                {
                    _imageButton = _outer.Target.GetComponent<UIImageButton>();
                    _imageButtonChecked = true;
                }
                return _imageButton;
            }
        }

        public UISprite BGSprite
        {
            get
            {
                if (!_bgSpriteChecked)
                {
                    // Searches the target and then its children, and returns the first UISprite
                    // found, which may be on the target itself.
                    _bgSprite = _outer.Target.GetComponentInChildren<UISprite>();
                    _bgSpriteChecked = true;
                }
                return _bgSprite;
            }
        }

        public UILabel Label
        {
            get
            {
                if (!_labelChecked)
                {
                    _label = _outer.Target.GetComponentInChildren<UILabel>();
                    _labelChecked = true;
                }
                return _label;
            }
        }

        public ComponentCache(ButtonUtility outer)
        {
            _outer = outer;
        }
    }

    private string _defaultSpriteName;

    private string _selectedSpriteName;

    private ButtonUtility.ComponentCache _cache;

    public GameObject Target
    {
        get;
        set;
    }

    public ButtonUtility.ComponentCache Components
    {
        get
        {
            return _cache;
        }
        private set
        {
            _cache = value;
        }
    }

    public bool IsEnabled
    {
        get;
        private set;
    }

    public ButtonUtility(GameObject button)
    {
        Debug.Assert(button != null);
        Target = button;
        Components = new ButtonUtility.ComponentCache(this);
        // Without an image button both stored names stay null until a setter supplies them.
        if (Components.ImageButton != null)
        {
            _defaultSpriteName = Components.ImageButton.normalSprite;
            _selectedSpriteName = Components.ImageButton.pressedSprite;
        }
    }

    /// <summary>
    /// Disabling turns off the collider and darkens the sprite and label by the default rate, and
    /// enabling restores their colors. Colors change only when a colorChanger is passed, while the
    /// collider and IsEnabled are updated either way.
    /// </summary>
    public void SetEnable(bool enable, ColorChanger colorChanger = null)
    {
        BoxCollider collider = Components.Collider;
        UISprite bgSprite = Components.BGSprite;
        UILabel label = Components.Label;
        if (collider != null)
        {
            collider.enabled = enable;
        }
        if (enable)
        {
            if (colorChanger != null)
            {
                colorChanger.Revert(bgSprite);
                if (label != null)
                {
                    colorChanger.Revert(label);
                }
            }
        }
        else
        {
            if (colorChanger != null)
            {
                colorChanger.ChangeBrightness(bgSprite, ColorChangerSettings.DEFAULT_DARKNESS_RATE, false);
                if (label != null)
                {
                    colorChanger.ChangeBrightness(label, ColorChangerSettings.DEFAULT_DARKNESS_RATE, false);
                }
            }
        }
        IsEnabled = enable;
    }

    /// <summary>
    /// The name is stored even when no image button exists, and target.spriteName is not touched
    /// here, unlike in ChangeToDefaultSprite.
    /// </summary>
    public void SetDefaultSpriteName(string name)
    {
        _defaultSpriteName = name;
        if (Components.ImageButton != null)
        {
            Components.ImageButton.normalSprite = _defaultSpriteName;
        }
    }

    public void SetSelectedSpriteName(string name)
    {
        _selectedSpriteName = name;
        if (Components.ImageButton != null)
        {
            Components.ImageButton.pressedSprite = _selectedSpriteName;
        }
    }

    public void ChangeToDefaultSprite()
    {
        if (Components.ImageButton != null)
        {
            Components.ImageButton.normalSprite = _defaultSpriteName;
            Components.ImageButton.target.spriteName = Components.ImageButton.normalSprite;
        }
    }

    /// <summary>
    /// Writes the selected name into normalSprite and the target sprite, so both keep it until
    /// ChangeToDefaultSprite restores the default. This method asserts that an image button exists
    /// instead of checking for one.
    /// </summary>
    public void ChangeToSelectedSprite()
    {
        Debug.Assert(Components.ImageButton != null);
        Components.ImageButton.normalSprite = _selectedSpriteName;
        Components.ImageButton.target.spriteName = Components.ImageButton.normalSprite;
    }
}
