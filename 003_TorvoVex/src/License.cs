namespace TorvoVex;
using System;
using System.IO;
using System.Text.Json;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Runtime.Serialization;
using System.Reflection;

public class License
{
	public String LicenseTerms {get; set;}
	public String Signature {get; set;}

	/// <summary>
	/// verify the license and read its terms
	/// </summary>
	public static LicenseTerms GetLicenseTerms(string stLicenseFile, string stLicenseKey)
	{
		LicenseTerms oTerms = null;
		// The license file is XML holding LicenseTerms and Signature, both as Base64 text. A
		// missing file or malformed XML throws before any signature check.
		License oLicense = Serializer.Load<License>(new FileInfo(stLicenseFile));

		// stLicenseKey is a path to a file whose text is the DSA key in XML form, not the key
		// itself.
		string stLicense = File.ReadAllText(stLicenseKey);
		DSACryptoServiceProvider DSA = new DSACryptoServiceProvider();

		DSA.FromXmlString(stLicense);
		byte[] DataToVerify = Convert.FromBase64String(oLicense.LicenseTerms);
		byte[] SignedData = Convert.FromBase64String(oLicense.Signature);

		// The signature covers the decoded bytes of LicenseTerms, so the terms are parsed only
		// after this check passes.
		if (DSA.VerifyData(DataToVerify, SignedData))
		{
			try
			{
				// The same Base64 payload is read as JSON. Any parse failure becomes a
				// SecurityException, so callers never get null terms back.
				oTerms = System.Text.Json.JsonSerializer.Deserialize<LicenseTerms>(Convert.FromBase64String(oLicense.LicenseTerms));
			}
			catch (System.Exception)
			{
				throw new System.Security.SecurityException("Invalid license file format!");
			}
		}
		else
		{
			throw new System.Security.SecurityException("Signature Not Verified!");
		}

		return oTerms;
	}
}

sealed class AllowAllAssemblyVersionsDeserializationBinder : SerializationBinder
{
    /// <summary>
    /// Both incoming names are ignored, and the result is always LicenseTerms in the executing
    /// assembly.
    /// </summary>
    public override Type BindToType(string assemblyName, string typeName)
    {
        // NOTE: assemblyName is strictly identifier for Assembly
		assemblyName = Assembly.GetExecutingAssembly().FullName;
		// TypeName is combination of Namespace + Typname
		// If Namespace of typename is changed, please make required changes
		// NOTE: Namespace is case sensitive
		typeName = typeof(LicenseTerms).FullName;
		return Type.GetType(String.Format("{0}, {1}", typeName, assemblyName));
    }
}
	
/// <summary>
/// contains the terms of a license<br>
/// is serializable and readable by a decoding assembly<br>
/// </summary>
[Serializable]
public class LicenseTerms
{
	/// <summary>
	/// license is expired if the current date exceeds the LicenseExpiry<br>
	/// </summary>
	public DateTime LicenseExpiry {get; set;}
	/// <summary>
	/// functional end is reached if the current date exceeds the FunctionalEnd<br>
	/// </summary>
	public DateTime FunctionalEnd {get; set;}
	public string CustomerName {get; set;}
	public string DomainName {get; set;}
	public string ProductName {get; set;}
	public int NumberOfUsers {get; set;}
	public string ActiveModules {get; set;}
	public int NumberOfClients {get; set;}
	public string ActiveLanguages {get; set;}
	public string ServerNames {get; set;}

	public LicenseTerms(){}
		
	
	public bool IsExpired()
	{
		// Compares with today's date at midnight, so a license whose expiry date is today stays
		// valid for the whole of today.
		return this.LicenseExpiry < DateTime.Now.Date;
	}
	public bool IsFunctionalEnd()
	{
		return this.FunctionalEnd < DateTime.Now.Date;
	}
	
	public bool IsModuleActive(enModules module)
	{
		// ActiveModules is a string of module letters. For example, "EPC" enables TordeBex,
		// LansavexProduct and LansavexConcept. A null ActiveModules throws here.
		return this.ActiveModules.Contains((char) module);
	}

	
	/// <summary>
	/// Each value is the letter looked up in ActiveModules, so letters must stay unique.
	/// </summary>
	public enum enModules
	{
		TordeBex	= 'E',	
		LansavexProduct	= 'P',		
		LansavexConcept	= 'C',		
		LansavexOperations	= 'O',		
		FnClients	= 'M',				
		FnLanguages	= 'L',				
		FnMasterdata	= 'S',				
		FnJobs	= 'J',						
		Fn_A	= 'A',
		Fn_B	= 'B',		
		Fn_D	= 'D',				
		Fn_F	= 'F',				
		Fn_G	= 'G',				
		Fn_H	= 'H',				
		Fn_I	= 'I',				
		Fn_K	= 'K',				
		Fn_N	= 'N',				
		Fn_Q	= 'Q',				
		Fn_R	= 'R',				
		Fn_T	= 'T',				
		Fn_U	= 'U',				
		Fn_V	= 'V',				
		Fn_W	= 'W',				
		Fn_X	= 'X',				
		Fn_Y	= 'Y',				
		Fn_Z	= 'Z',
		MasterData	= FnMasterdata,
		LANSAVEX_INNO	= 'a',
		TRIZ	= 'b',
		IdeaVariant	= 'c',
		ROINotMonetary	= 'd',
		BurnDown	= 'e',
		AssemblyLine	= 'f',
		AssemblyLinePro	= 'g',
		Administration	= 'h',
		TaskManagement	= 'i',
		ReportDesigner	= 'j',
		DoE	= 'k',
		CmpBrowser	= 'l',
		EngCompBrowser	= 'm',
		EngIdea	= 'n',
		JiraAPI	= 'o',
		ClientSelection	= 'p',
		LanguageSelection	= 'q',
		Atpv	= 'r',
		PnManu	= 's',
		PvM	= 't',
		Product	= 'u',
		ProductSimple	= 'v',
		IdeaandProductManagement	= 'w'
	}			
}
