// Stand-in for NGUI's widgets (UIWidget, UISprite, UISlicedSprite, UILabel, UIAtlas, UIFont, UIPanel):
// they hold their text, sprite names, atlas, colour and pivot; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
	public int depth;

	public virtual void MakePixelPerfect() { }
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
	UIAtlas.Sprite mSprite;

	// The atlas entry named spriteName (one of its own when there is no atlas).
	public UIAtlas.Sprite sprite
	{
		get
		{
			if (mSprite == null || mSprite.name != spriteName)
				mSprite = atlas != null ? atlas.GetSprite(spriteName) : new UIAtlas.Sprite { name = spriteName };
			return mSprite;
		}
	}

	// Scales the sprite to the size of its atlas rectangle.
	public override void MakePixelPerfect()
	{
		Rect r = sprite.outer;
		transform.localScale = new Vector3(r.width, r.height, 1f);
	}
}

public class UISlicedSprite : UISprite { }

public class UIAtlas : MonoBehaviour
{
	public class Sprite
	{
		public string name;
		public Rect outer = new Rect(0f, 0f, 1f, 1f);
	}

	public Material spriteMaterial;
	List<Sprite> mSprites = new List<Sprite>();

	public Texture texture { get { return spriteMaterial != null ? spriteMaterial.mainTexture : null; } }

	public Sprite GetSprite(string name)
	{
		Sprite s = mSprites.Find(x => x.name == name);
		if (s == null)
		{
			s = new Sprite { name = name };
			mSprites.Add(s);
		}
		return s;
	}
}

public class UIFont : MonoBehaviour
{
	public enum SymbolStyle { None, Uncolored, Colored }

	public UIFont replacement;

	// Size of the printed text with no glyph data: a character is one unit wide, a line one unit high.
	public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
	{
		if (replacement != null) return replacement.CalculatePrintedSize(text, encoding, symbolStyle);
		string[] lines = (text ?? "").Split('\n');
		int width = 0;
		foreach (string line in lines) width = Mathf.Max(width, line.Length);
		return new Vector2(width, lines.Length);
	}
}

public class UILabel : UIWidget
{
	public static System.Func<string, string> ReplaceFunc;

	public UIFont font;
	string mText = "";
	public int lineWidth;
	public bool supportEncoding = true;
	public UIFont.SymbolStyle symbolStyle = UIFont.SymbolStyle.Uncolored;
	public int messageId = -1;

	// Text set here passes through ReplaceFunc first.
	public string text
	{
		get { return mText; }
		set { mText = (ReplaceFunc != null && value != null) ? ReplaceFunc(value) : value; }
	}
}

public class UIPanel : MonoBehaviour { }
