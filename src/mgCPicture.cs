/*
 * Loads a Material asynchronously in three steps: LoadData starts the request, UpdateData is
 * polled until the loaded asset proves to be a Material, and ReleaseData disposes the accessor and
 * resets the state.
 */
using UnityEngine;

public class mgCPicture : CppClass
{
	private bool m_initAsset;

	private AssetAccessor m_assetAccessor;

	public Material m_Material;

	public mgCPicture()
	{
		m_assetAccessor = null;
		m_Material = null;
		m_initAsset = false;
	}

	public bool LoadData(string path)
	{
		bool result = false;
		// Ignores the call while a load is pending or done, returning false.
		if (!m_initAsset && m_assetAccessor == null)
		{
			m_Material = null;
			m_assetAccessor = App.assetManager.LoadDataAsync(path, false);
			if (m_assetAccessor != null)
			{
				result = true;
			}
		}
		return result;
	}

	public bool UpdateData()
	{
		bool result = false;
		if (!m_initAsset && m_Material == null && m_assetAccessor != null && m_assetAccessor.isLoaded)
		{
			m_Material = m_assetAccessor.getMainObject as Material;
			if (m_Material != null)
			{
				m_initAsset = true;
				result = true;
			}
		}
		return result;
	}

	public bool ReleaseData()
	{
		bool result;
		if (m_initAsset)
		{
			AssetAccessor.Dispose(ref m_assetAccessor);
			m_Material = null;
			m_initAsset = false;
			result = true;
		}
		else
		{
			// A pending or non-Material load is still disposed, but the result is false.
			if (m_assetAccessor != null)
			{
				AssetAccessor.Dispose(ref m_assetAccessor);
			}
			result = false;
		}
		return result;
	}
}
