/*
 * A save backend whose storage calls do nothing real: FileExists and Save report false, Load
 * returns null and Delete reports success. The callback overload of FileExists and the CheckSave
 * coroutine return at once without calling their callbacks. LoadAllSaveBuffers logs one error and
 * ends. The string callback fields and m_currentBuffer are declared but not used by this class.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlatformSaveXboxOne : PlatformSave
{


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
    public delegate void PlatormSavecCheckExistCallback(bool exist);


    private byte[] m_currentBuffer;

 


    public PlatformSaveXboxOne()
    {
    }

    public override void Initialize()
    {

    }

    public override bool FileExists(string filename)
    {
        return false;

    }

    /// <summary>
    /// Returns without calling checkExitCallback, so a caller waiting on it never gets a result.
    /// </summary>
    public void FileExists(string fileName, PlatormSavecCheckExistCallback checkExitCallback)
    {
        
    }
    public IEnumerator CheckSave(string fileName, PlatormSavecCheckExistCallback checkExitCallback)
    {
        yield break;
   
    }

    public override bool Save(string filename, byte[] saveBuffer)
    {
        

        return false;

    }



    public override byte[] Load(string filename)
    {

        return null;

    }

    /// <summary>
    /// Logs on the first MoveNext and then finishes, yielding nothing.
    /// </summary>
    public IEnumerator LoadAllSaveBuffers()
    {
        Debug.LogError("[PlatformSaveXboxOne.LoadAllSaveBuffers]");
        yield break;
    }




    public override bool Delete(string filename)
    {
        return true;
    }



    public override void Update()
    {



    }
   
}
