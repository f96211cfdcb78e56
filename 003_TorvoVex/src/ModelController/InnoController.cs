/*
 * Ranks innovation principles for pairs of feature IDs or for a physical-contradiction group. The
 * constructor does all loading. It caches every InnoPrinciple from the database by ID. It then
 * decrypts two Base64 files, parses them as XML and fills a two-key matrix that maps a feature
 * pair to a matrix ID, plus a map from that matrix ID to weighted principle links. Both
 * GetPrinciples overloads only read these three lookups and return copies of cached principles
 * with a weight attached. Nothing is usable until construction succeeds, and a missing or
 * undecryptable file makes the constructor throw.
 */
namespace TorvoVex.ModelController
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Security.Cryptography;
    using Windows.Data.Xml.Dom;
    using TalriVel.DAL;
    using TalriVel.Models;
    using TorvoVex.Lists;

    public class InnoController
    {
        private TordeBexContext _db;
        const string _keyTRIZ1 = "<KEY_PART_1>";

        const string _fileFEATUREMATRIX = "FeatureMatrix.lansavex";
        const string _fileFEATUREPRINCIPLE = "FeaturePrinciple.lansavex";

        private InnoPrincipleController _ctrlInnoP;
        private Dictionary<int, InnoPrinciple> _dicInnoPrinciple;
        /// <summary>
        /// Keyed as [fiID][fwID] to fmID; the first list given to GetPrinciples supplies the outer
        /// key.
        /// </summary>
        private MultiKeyDictionary<int, int, int> _dicFeatureMatrix;
        /// <summary>
        /// Maps fmID to its principle links in file order; the enum overload relies on that order
        /// by taking only the first entry.
        /// </summary>
        private Dictionary<int, List<FeaturePrinciple>> _dicFeaturePrinciples;
        /// <summary>
        /// Each member starts a block of 50 matrix IDs scanned by the enum overload, e.g. Time
        /// covers 9200 to 9249; the values are 100 apart, so the blocks never overlap.
        /// </summary>
        public enum enPhysicalContradiction
        {
            Space = 9100,
            Time = 9200,
            Relation = 9300,
            SystemTransition = 9400,
            SatisfyingContradiction = 9500,
            AvoidingContradiction = 9600,
        }
        public InnoController(TordeBexContext db, string stKey)
        {
            _db = db;
            _ctrlInnoP = new InnoPrincipleController(_db);
            _dicInnoPrinciple = _ctrlInnoP.GetList().ToDictionary(p => p.ID, p => p);
            // Both files use the same key, built from the two constants plus stKey; its UTF-8
            // bytes must come to 16, 24 or 32 for AES to accept it.
            ReadFeatureMatrix(LoadXMLData(_fileFEATUREMATRIX, _keyTRIZ1+"<KEY_PART_2>" + stKey));
            ReadFeaturePrinciple(LoadXMLData(_fileFEATUREPRINCIPLE, _keyTRIZ1 + "<KEY_PART_2>"+stKey));
        }

        private XmlDocument LoadXMLData(string stFileName, string stKey)
        {
            // The file name is relative, so it resolves against the current working directory; the
            // text must be the Base64 output of EncryptString.
            string s = File.ReadAllText(stFileName);
            s = DecryptString(stKey, s);
            XmlDocument xDoc = new XmlDocument();
            xDoc.LoadXml(s);
            return xDoc;
        }

        private void ReadFeatureMatrix(XmlDocument xDoc)
        {
            _dicFeatureMatrix = new MultiKeyDictionary<int, int, int>();
            // Needs a FeatureMatrix root whose FM children each hold integer fwID, fiID and fmID
            // elements; a missing element makes SelectSingleNode return null and the read throw.
            IXmlNode xmlFM = xDoc.SelectSingleNode("FeatureMatrix");
            XmlNodeList lFM = xmlFM.SelectNodes("FM");
            foreach (IXmlNode xFM in lFM)
            {
                int fw = int.Parse(xFM.SelectSingleNode("fwID").InnerText);
                int fi = int.Parse(xFM.SelectSingleNode("fiID").InnerText);
                int fmID = int.Parse(xFM.SelectSingleNode("fmID").InnerText);
                // fi goes in as the outer key although fw is read first, which decides which
                // GetPrinciples list indexes the outer level.
                _dicFeatureMatrix.Add(fi, fw, fmID);
            }
        }

        private void ReadFeaturePrinciple(XmlDocument xDoc)
        {
            _dicFeaturePrinciples = new Dictionary<int, List<FeaturePrinciple>>();
            IXmlNode xmlFP = xDoc.SelectSingleNode("FeaturePrinciples");
            XmlNodeList lFP = xmlFP.SelectNodes("FP");
            foreach (IXmlNode xdoc in lFP)
            {
                int fmID = int.Parse(xdoc.SelectSingleNode("fmID").InnerText);
                int ipID = int.Parse(xdoc.SelectSingleNode("ipID").InnerText);
                // Invariant culture makes a weight such as 0.25 parse the same way on machines
                // whose decimal separator is a comma.
                decimal Wgt = decimal.Parse(xdoc.SelectSingleNode("Wgt").InnerText, CultureInfo.InvariantCulture);
                // Rows that share an fmID collect into one list, kept in file order.
                if (!_dicFeaturePrinciples.ContainsKey(fmID))
                {
                    _dicFeaturePrinciples.Add(fmID, new List<FeaturePrinciple>());
                }
                _dicFeaturePrinciples[fmID].Add(new FeaturePrinciple() { FeatureMatrixID = fmID, InnoPrincipleID = ipID, Weight = Wgt });
            }
        }

        /// <summary>
        /// Every ordered pair of a then-ID and a different but-ID adds all principles in its matrix
        /// cell, and weights of the same principle add up across pairs. For example, pair (1,2)
        /// gives principle 5 at 0.5 and 7 at 0.3, and pair (3,2) gives 5 at 0.4, so the result is 5
        /// at 0.9, then 7 at 0.3. An ID repeated in a list counts its pairs twice, and an empty
        /// list gives an empty result.
        /// </summary>
        public List<InnoPrinciple> GetPrinciples(List<int> lstThen, List<int> lstBut)
        {
            List<InnoPrinciple> lstIP = new List<InnoPrinciple>();
            foreach (int then in lstThen)
            {
                foreach (int but in lstBut)
                {
                    // A feature paired with itself is skipped, so the matrix diagonal is never
                    // read.
                    if (then != but)
                    {
                        int fmID = _dicFeatureMatrix[then][but];
                        foreach(FeaturePrinciple fP in _dicFeaturePrinciples[fmID])
                        {
                            var innoP = _dicInnoPrinciple[fP.InnoPrincipleID];
                            // Built as a copy rather than using the cached object, because Weight
                            // differs per pair and the cache is shared by later calls.
                            lstIP.Add(new InnoPrinciple() { ID = innoP.ID, Language = innoP.Language, DisplayNo = innoP.DisplayNo, Name = innoP.Name, Weight = fP.Weight });
                        }
                    }
                }
            }
            // GroupBy keeps first-appearance order and the final sort is stable, so principles
            // with equal totals stay in the order their first pair produced them.
            var results = lstIP.GroupBy(p => p.ID).Select(r => new { ID = r.Key, Weight = r.Sum(x => x.Weight) }).ToList();
            lstIP.Clear();
            foreach (var result in results)
            {
                var innoP = _dicInnoPrinciple[result.ID];
                lstIP.Add(new InnoPrinciple() { ID = innoP.ID, Language = innoP.Language, DisplayNo = innoP.DisplayNo, Name = innoP.Name, Weight = result.Weight });
            }
            return lstIP.OrderByDescending(p=>p.Weight).ToList();
        }

        /// <summary>
        /// Scans matrix IDs from the enum value up to 49 past it, e.g. Space checks 9100 to 9149.
        /// It takes only the first link of each ID present, and weights are not summed here, so the
        /// same principle can appear more than once.
        /// </summary>
        public List<InnoPrinciple> GetPrinciples(enPhysicalContradiction iPhysContra)
        {
            List<InnoPrinciple> lstIP = new List<InnoPrinciple>();
            for (int i = (int)iPhysContra; i < (int)iPhysContra+50; i++)
            {
                if (_dicFeaturePrinciples.ContainsKey(i))
                {
                    FeaturePrinciple fP = _dicFeaturePrinciples[i][0];
                    var innoP = _dicInnoPrinciple[fP.InnoPrincipleID];
                    lstIP.Add(new InnoPrinciple() { ID = innoP.ID, Language = innoP.Language, DisplayNo = innoP.DisplayNo, Name = innoP.Name, Weight = fP.Weight });
                }
            }
            return lstIP.OrderByDescending(p => p.Weight).ToList();
        }

        public bool Save()
        {
            return false;
        }

        /// <summary>
        /// Counterpart of DecryptString for producing the .lansavex files. Key handling and the fixed IV
        /// must stay identical in both methods.
        /// </summary>
        public static string EncryptString(string key, string plainText)
        {
            byte[] iv = new byte[16];
            byte[] array;

            using (Aes aes = Aes.Create())
            {
                aes.Key = Encoding.UTF8.GetBytes(key);
                aes.IV = iv;

                ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV);

                using (MemoryStream memoryStream = new MemoryStream())
                {
                    using (CryptoStream cryptoStream = new CryptoStream((Stream)memoryStream, encryptor, CryptoStreamMode.Write))
                    {
                        using (StreamWriter streamWriter = new StreamWriter((Stream)cryptoStream))
                        {
                            streamWriter.Write(plainText);
                        }

                        // Read only after disposing the writer has flushed it and closed the
                        // CryptoStream, which writes the final padded block; reading earlier would
                        // drop that block. MemoryStream still allows ToArray after it is closed.
                        array = memoryStream.ToArray();
                    }
                }
            }

            return Convert.ToBase64String(array);
        }

        public static string DecryptString(string key, string cipherText)
        {
            byte[] iv = new byte[16];
            // Input that is not Base64 throws FormatException here, before any decryption.
            byte[] buffer = Convert.FromBase64String(cipherText);

            using (Aes aes = Aes.Create())
            {
                aes.Key = Encoding.UTF8.GetBytes(key);
                aes.IV = iv;
                ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV);

                using (MemoryStream memoryStream = new MemoryStream(buffer))
                {
                    using (CryptoStream cryptoStream = new CryptoStream((Stream)memoryStream, decryptor, CryptoStreamMode.Read))
                    {
                        using (StreamReader streamReader = new StreamReader((Stream)cryptoStream))
                        {
                            // A wrong key usually fails the padding check and throws
                            // CryptographicException; when it doesn't, LoadXml rejects the garbled
                            // text.
                            return streamReader.ReadToEnd();
                        }
                    }
                }
            }
        }
    }
}
