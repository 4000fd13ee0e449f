/*
 * Hands out mgCTexture records from a pool of 50 held in an object stack. EnterTexture pops one,
 * resets it and fills its name, block and size. DeleteTexture and DeleteBlock clear those fields
 * and push it back, and Reset passes through to the stack's own Reset.
 */
using TM2_head = tim2.TM2_head;

public class mgCTextureManager : CppClass
{
	public delegate void CLUT_EXCHG(object dest_clut, object src_clut, int clut_size, int cpsm);

	private mgCObjectStack<mgCTexture> TexStack;

	public mgCTextureManager()
	{
		this.TexStack = new mgCObjectStack<mgCTexture>();
		this.TexStack.Create(50, null);
	}

	private mgCTexture SearchTextureName(string name, int block = -1)
	{
		return null;
	}

	public mgCTexture GetTexture(string name, int block = -1)
	{
		return null;
	}

	public void TextureNameCat(string cat)
	{
	}

	public mgCTexture EnterTexture(int block, string name, object[] image, int width, int height, int depth, object clut = null, ulong tex1 = 0uL, bool conv = false)
	{
		mgCTexture mgCTexture = this.TexStack.Pop();
		mgCTexture.Initialize();
		// Block, width, height and depth are narrowed to short.
		mgCTexture.block = (short)block;
		mgCTexture.name = name;
		mgCTexture.width = (short)width;
		mgCTexture.height = (short)height;
		mgCTexture.depth = (short)depth;
		mgCTexture.clut_data = clut;
		return mgCTexture;
	}

	public mgCTexture EnterTexture(int block, string name, TM2_head timh, int conv = 0, bool work = false)
	{
		mgCTexture mgCTexture = this.TexStack.Pop();
		mgCTexture.Initialize();
		mgCTexture.block = (short)block;
		mgCTexture.name = name;
		mgCTexture.width = 0;
		mgCTexture.height = 0;
		mgCTexture.depth = 0;
		mgCTexture.clut_data = 0;
		return mgCTexture;
	}

	public void DeleteTexture(string name, int block = -1)
	{
		mgCTexture mgCTexture;
		if ((mgCTexture = this.SearchTextureName(name, block)) != null)
		{
			this.DeleteTexture(mgCTexture);
		}
	}

	protected void DeleteTexture(mgCTexture tex)
	{
		tex.name = null;
		tex.block = -1;
		this.TexStack.Push(tex);
	}

	public void DeleteBlock(int block)
	{
		// Negative blocks are ignored, so the -1 written into freed textures never matches.
		if (block < 0)
		{
			return;
		}
		// Every entry the stack reports whose block equals the requested one is cleared and pushed
		// back.
		for (int i = 0; i < this.TexStack.GetNum(); i++)
		{
			mgCTexture mgCTexture = this.TexStack.Get(i);
			if (mgCTexture.block == block)
			{
				this.DeleteTexture(mgCTexture);
			}
		}
	}

	public void Reset()
	{
		this.TexStack.Reset();
	}
}
