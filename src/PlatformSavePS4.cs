/*
 * A save backend whose storage calls do nothing real: FileExists reports false, Save and Delete
 * report success, and Load returns null. The delegate fields, the loading and saving flags and
 * m_lastFileExistResult are declared but never used by this class. The lock flag is read and
 * written only through isLocked and Lock. GetIconPath builds save-icon paths from a fixed prefix
 * and a table.
 */
using UnityEngine;


public class PlatformSavePS4 : PlatformSave
{


    /// <summary>
    /// No code in this class invokes any of these callbacks.
    /// </summary>
    public delegate void PlatormSaveCallback(string msg);
    public PlatormSaveCallback CBLog;
    public PlatormSaveCallback CBLogWarning;
    public PlatormSaveCallback CBLogError;
    public PlatormSaveCallback CBGameSaved;
    public PlatormSaveCallback CBGameLoaded;
    public PlatormSaveCallback CBGameDeleted;
    public PlatormSaveCallback CBLoadNoData;
    public PlatormSaveCallback CBCanceled;
    public PlatormSaveCallback CBSaveError;
    public PlatormSaveCallback CBLoadError;
    public delegate void PlatormSaveLoadDataCallback(byte[] data);
    public PlatormSaveLoadDataCallback CBAsyncLoaded;
    private string m_lastLoadedFilename;
    private string m_lastSavedFilename;
    private bool m_loadOperation = false;
    private bool m_saveOperation = false;
    private bool m_locked = false;
    public uint m_lastFileExistResult;

	private string iconPathWithinUnity = "Media/StreamingAssets/PSIcons/SaveIcon_options.png";
	/// <summary>
	/// Indexed by id in GetIconPath. It has eight entries, so valid ids are 0 to 7, and some ids
	/// share the same image.
	/// </summary>
	private string [] iconPathlevel = new string[]
	{

		"Media/StreamingAssets/PSIcons/SaveIcon_l1.png",
		"Media/StreamingAssets/PSIcons/SaveIcon_l2.png",
		"Media/StreamingAssets/PSIcons/SaveIcon_l3.png",
		"Media/StreamingAssets/PSIcons/SaveIcon_l4.png",
		"Media/StreamingAssets/PSIcons/SaveIcon_l4.png",
		"Media/StreamingAssets/PSIcons/SaveIcon_l5.png",
		"Media/StreamingAssets/PSIcons/SaveIcon_l5.png",
		"Media/StreamingAssets/PSIcons/SaveIcon_l5.png"
	
	};

    public PlatformSavePS4()
    {
    }

    

    public bool isLoading()
    {
        return m_loadOperation;
    }

    public bool isSaving()
    {
        return m_saveOperation;
    }

    public bool isLocked()
    {
        return m_locked;
    }

    /// <summary>
    /// Sets the flag that isLocked returns. Nothing else in this class reads it.
    /// </summary>
    public void Lock(bool _lock)
    {
        m_locked = _lock;
    }

    public override void Initialize()
    {
        

    }

    public override bool FileExists(string filename)
    {
        return false;

    }




    public override bool Save(string filename,byte [] saveBuffer )
    {
        return true;

    }

	/// <summary>
	/// The prefix always ends up as "/app0/". A negative id selects the options icon, and any other
	/// id indexes iconPathlevel. For example, id 0 gives
	/// "/app0/Media/StreamingAssets/PSIcons/SaveIcon_l1.png", while id 8 or higher throws
	/// IndexOutOfRangeException.
	/// </summary>
	private string GetIconPath(int id)
	{
		string iconPath = string.Empty;
		{
			if (string.IsNullOrEmpty(iconPath))
			{
				iconPath = "/app0/";
			}
		}
		if (id < 0)
		{
			return iconPath + iconPathWithinUnity;
			
		}
		else
		{
			return iconPath + iconPathlevel[id];
		}
	}

    public override byte[] Load(string filename)
    {
        

       
        return null;
    }

    public override bool Delete(string filename)
    {
        return true;
    }

   

    public override void Update()
    {

      

    }
    
}
