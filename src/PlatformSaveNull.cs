/*
 * A save backend that stores nothing: FileExists and Save report false, Load returns null and
 * Delete reports success.
 */
using UnityEngine;

public class PlatformSaveNull : PlatformSave
{
    public PlatformSaveNull()
    {
    }

    public override void Initialize()
    {
    }

    public override bool FileExists(string filename)
    {
        return false;
    }




    public override bool Save(string filename, byte[] saveBuffer)
    {
       return false;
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
