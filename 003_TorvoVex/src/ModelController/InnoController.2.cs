/*
 * Suggests inventive principles ranked by weight, using two lookup tables that the constructor
 * decrypts from files with AES and parses as XML. The feature matrix maps a pair of feature IDs to
 * a matrix-cell ID. A second table maps each cell ID to a list of weighted principle IDs, which
 * are resolved against principles read from the database. Both GetPrinciples overloads only read
 * these three dictionaries, so the constructor must have filled all of them first. The static
 * EncryptString and DecryptString share one AES setup, so text produced by one is read back by the
 * other with the same key.
 */
using TalriVel.DAL;
using TalriVel.Models;
using TorvoVex.Lists;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Windows.Data.Xml.Dom;


namespace TorvoVex.ModelController
{
    public class InnoController
    {
        /// <summary>
        /// Assigned once in the constructor and handed to InnoPrincipleController to read
        /// principles.
        /// </summary>
        TordeBexContext? _db = null;

        /// <summary>
        /// Each value is the first of a block of cell IDs. The enum overload of GetPrinciples scans
        /// from that value to value+49, so blocks spaced 100 apart never overlap.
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

        private static readonly string _keyTRIZ1 = "<TRIZ_KEY_PART1>";
        private static readonly string _fileFEATUREMATRIX = "FeatureMatrix.lansavex";
        private static readonly string _fileFEATUREPRINCIPLE = "FeaturePrinciple.lansavex";
        private InnoPrincipleController _ctrlInnoP;
        /// <summary>
        /// Database principles keyed by ID. Every principle ID met in the tables must be present
        /// here, or the lookups in GetPrinciples throw KeyNotFoundException.
        /// </summary>
        private Dictionary<int, InnoPrinciple> _dicInnoPrinciple;
        /// <summary>
        /// Filled with fiID as first key and fwID as second. GetPrinciples reads it as [ID from
        /// lstThen][ID from lstBut].
        /// </summary>
        private MultiKeyDictionary<int, int, int>? _dicFeatureMatrix;
        /// <summary>
        /// Cell ID to its principles in file order. One cell may list several.
        /// </summary>
        private Dictionary<int, List<FeaturePrinciple>> _dicFeaturePrinciples;

        public InnoController(TordeBexContext db, string stKey)
        {
            _db = db;
            _ctrlInnoP = new InnoPrincipleController(_db);
            // ToDictionary throws ArgumentException if the database returns two principles with
            // the same ID.
            _dicInnoPrinciple = _ctrlInnoP.GetList(false).ToDictionary(p => p.ID, p => p);

            // The key is both fixed parts followed by stKey. Its UTF-8 byte length must be 16, 24
            // or 32 for AES, otherwise setting the key throws and no controller is built.
            ReadFeatureMatrix(LoadXMLData(_fileFEATUREMATRIX, _keyTRIZ1 + "<TRIZ_KEY_PART2>" + stKey));
            ReadFeaturePrinciple(LoadXMLData(_fileFEATUREPRINCIPLE, _keyTRIZ1 + "<TRIZ_KEY_PART2>" + stKey));
        }

        /// <summary>
        /// Reads the whole file as Base64 text, decrypts it to XML and parses it. The name is a
        /// relative path, so it resolves against the process's current directory. A wrong key or
        /// damaged file surfaces as an exception from decryption or from LoadXml.
        /// </summary>
        private XmlDocument LoadXMLData(string stFileName, string stKey)
        {
            string cipherText = File.ReadAllText(stFileName);
            string plainText = DecryptString(stKey, cipherText);
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.LoadXml(plainText);
            return xmldoc;
        }

        private void ReadFeatureMatrix(XmlDocument xDoc)
        {
            // Recreated on each call, so the table holds only the entries of the given document.
            _dicFeatureMatrix = new MultiKeyDictionary<int, int, int>();
            IXmlNode xNode = xDoc.SelectSingleNode("FeatureMatrix");
            XmlNodeList oNodeList = xNode.SelectNodes("FM");
            foreach (IXmlNode oNode in oNodeList)
            {
                // Each FM element needs fwID, fiID and fmID children holding integers. A missing
                // child or non-numeric text throws and stops the constructor.
                int iRowID = int.Parse(oNode.SelectSingleNode("fwID").InnerText);
                int iColID = int.Parse(oNode.SelectSingleNode("fiID").InnerText);
                int iFeatureMatrix = int.Parse(oNode.SelectSingleNode("fmID").InnerText);
                _dicFeatureMatrix.Add(iColID, iRowID, iFeatureMatrix);
            }
        }

        private void ReadFeaturePrinciple(XmlDocument xDoc)
        {
            _dicFeaturePrinciples = new Dictionary<int, List<FeaturePrinciple>>();
            IXmlNode xNode = xDoc.SelectSingleNode("FeaturePrinciples");
            XmlNodeList oNodeList = xNode.SelectNodes("FP");
            foreach (IXmlNode oNode in oNodeList)
            {
                int iFmID = int.Parse(oNode.SelectSingleNode("fmID").InnerText);
                int iInnoPrincipleID = int.Parse(oNode.SelectSingleNode("ipID").InnerText);
                // InvariantCulture makes a weight such as 0.25 parse the same whatever the
                // system's decimal separator.
                decimal dcWeight = decimal.Parse(oNode.SelectSingleNode("Wgt").InnerText, CultureInfo.InvariantCulture);
                // The first row for a cell ID creates its list, and later rows append, which keeps
                // file order.
                if (!_dicFeaturePrinciples.ContainsKey(iFmID))
                    _dicFeaturePrinciples.Add(iFmID, new List<FeaturePrinciple>());
                _dicFeaturePrinciples[iFmID].Add(new FeaturePrinciple {  FeatureMatrixID = iFmID, InnoPrincipleID =  iInnoPrincipleID, Weight = dcWeight});
            }
        }

        /// <summary>
        /// Each ID from lstThen is paired with each different ID from lstBut, and each pair picks
        /// one matrix cell. The principles of all picked cells are pooled, weights of the same
        /// principle are summed, and the result is sorted by total weight, highest first. Example:
        /// principle 5 with weight 0.5 in one cell and 0.3 in another comes back once with 0.8.
        /// Empty input gives an empty list, and a cell ID without principles throws
        /// KeyNotFoundException.
        /// </summary>
        public List<InnoPrinciple> GetPrinciples(List<int> lstThen, List<int> lstBut)
        {
            InnoPrinciple oInnoP_Source;
            List<InnoPrinciple> lstInnoP = new List<InnoPrinciple>();

            foreach (int iColID in lstThen)
            {
                foreach (int iRowID in lstBut)
                {
                    // Pairs of the same feature are skipped, so passing {3} as both lists returns
                    // nothing.
                    if (iColID != iRowID)
                    {
                        int iFmID = _dicFeatureMatrix[iColID][iRowID];
                        List<FeaturePrinciple> lstFPrin = _dicFeaturePrinciples[iFmID];
                        foreach(FeaturePrinciple oFP_Source in lstFPrin)
                        {
                            oInnoP_Source = _dicInnoPrinciple[oFP_Source.InnoPrincipleID];
                            lstInnoP.Add(new InnoPrinciple
                            {
                                ID = oInnoP_Source.ID,
                                Language = oInnoP_Source.Language,
                                DisplayNo = oInnoP_Source.DisplayNo,
                                Name = oInnoP_Source.Name,
                                Weight = oFP_Source.Weight
                            });
                        }
                     }
                }
            }

            // Collapses duplicates by ID and sums their weights. The per-cell copies built above
            // only matter for their weight.
            var lstGrpInnoP = lstInnoP
                .GroupBy(p => p.ID)
                .Select(r => new { ID = r.Key, Weight = r.Sum(x => x.Weight) })
                .ToList();

            lstInnoP.Clear();
            foreach(var gInnoP in lstGrpInnoP)
            {
                // Built from the cached principle as a new object carrying the summed weight, so
                // the cached principles are left unchanged.
                oInnoP_Source = _dicInnoPrinciple[gInnoP.ID];
                lstInnoP.Add(new InnoPrinciple
                {
                    ID = oInnoP_Source.ID,
                    Language = oInnoP_Source.Language,
                    DisplayNo = oInnoP_Source.DisplayNo,
                    Name = oInnoP_Source.Name,
                    Weight = gInnoP.Weight
                });
            }
            return lstInnoP.OrderByDescending(p => p.Weight).ToList();
        }

        /// <summary>
        /// Looks at cell IDs from the enum value through value+49; for example, Time checks 9200 to
        /// 9249. For each cell present it takes only the first principle. Results are not merged,
        /// so one principle reached from two cells appears twice, and the list is sorted by weight,
        /// highest first.
        /// </summary>
        public List<InnoPrinciple> GetPrinciples(enPhysicalContradiction iPhysContra)
        {
            InnoPrinciple oInnoP_Source;
            List<InnoPrinciple> lstInnoP = new List<InnoPrinciple>();

            for (int i = (int)iPhysContra; i < (int)iPhysContra+50 ; i++)
            {
                if (_dicFeaturePrinciples.ContainsKey(i))
                {
                    var lstFP = _dicFeaturePrinciples[i];
                    var oFP =  lstFP[0];
                    oInnoP_Source = _dicInnoPrinciple[oFP.InnoPrincipleID];
                    lstInnoP.Add(new InnoPrinciple
                    {
                        ID = oInnoP_Source.ID,
                        Language = oInnoP_Source.Language,
                        DisplayNo = oInnoP_Source.DisplayNo,
                        Name = oInnoP_Source.Name,
                        Weight = oFP.Weight
                    });
                }
            }

            return lstInnoP.OrderByDescending(p => p.Weight).ToList();
        }


        public bool Save()
        {

            return false;
        }




        /// <summary>
        /// Uses AES with the default mode and padding of Aes.Create, the same 16-byte IV as
        /// DecryptString, and the UTF-8 bytes of key as the key, which must be 16, 24 or 32 bytes
        /// long. The output is Base64.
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
                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                    {
                        using (StreamWriter streamWriter = new StreamWriter(cryptoStream))
                        {
                            streamWriter.Write(plainText);
                        }

                        // Read only after the writer's block ends, because disposing the
                        // StreamWriter closes the CryptoStream, which writes the final padded
                        // block. Reading earlier would lose that block.
                        array = memoryStream.ToArray();
                    }
                }
            }

            return Convert.ToBase64String(array);
        }

        /// <summary>
        /// Reverses EncryptString: it Base64-decodes the input, decrypts with the same key bytes
        /// and IV, and reads the result back as text. Invalid Base64 throws FormatException before
        /// any decryption.
        /// </summary>
        public static string DecryptString(string key, string cipherText)
        {
            byte[] iv = new byte[16];
            byte[] buffer = Convert.FromBase64String(cipherText);

            using (Aes aes = Aes.Create())
            {
                aes.Key = Encoding.UTF8.GetBytes(key);
                aes.IV = iv;
                ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV);

                using (MemoryStream memoryStream = new MemoryStream(buffer))
                {
                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                    {
                        using (StreamReader streamReader = new StreamReader(cryptoStream))
                        {
                            return streamReader.ReadToEnd();
                        }
                    }
                }
            }
        }
    }

}
