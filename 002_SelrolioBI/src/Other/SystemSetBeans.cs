/*
 * Classes that XmlSerializer maps the old SystemSetConfig.xml files onto: Product, DataBase and
 * ShopInfo nodes, with client and shop details under ShopInfo. The constructors create each nested
 * object first, so a file that omits a node still gives non-null children whose strings are null.
 */
using System;

using System.Xml.Serialization;

namespace Selrolio.BI.Other
{
    [Serializable]
    public class SystemSetConfigModel
    {
        public SystemSetConfigModel()
        {
            Product = new SystemSetProduct();
            DataBase = new SystemSetDataBase();
            ShopInfo = new SystemSetShopInfo();
        }

        public SystemSetProduct Product { get; set; }
        public SystemSetDataBase DataBase { get; set; }
        public SystemSetShopInfo ShopInfo { get; set; }
    }

    [Serializable]
    public class SystemSetHeader
    {
        public string ValidationCode { get; set; }
    }

    [Serializable]
    public class SystemSetProduct
    {
        public string Code { get; set; }

        public string CodeExt { get; set; }

    }

    [Serializable]
    public class SystemSetDataBase
    {
        public string ServiceName { get; set; }
        public string LoginType { get; set; }
        public string LoginName { get; set; }
        /// <summary>
        /// Holds the value as stored in the file; the upgrade decrypts it before use unless
        /// LoginType is "Window".
        /// </summary>
        public string LoginPass { get; set; }
        public string DataBaseName { get; set; }
    }

    [Serializable]
    public class SystemSetShopInfo
    {
        public SystemSetShopInfo()
        {
            ClientInfoSet = new SystemSetClientInfoSet();
            ShopInfoSet = new SystemSetShopInfoSet();
        }

        public SystemSetClientInfoSet ClientInfoSet { get; set; }
        public SystemSetShopInfoSet ShopInfoSet { get; set; }

        /// <summary>
        /// 客户分店编码
        /// </summary>
        public string ShopKey
        {
            get
            {
                return string.Format("{0}#{1}", ClientInfoSet.ClientCode, ShopInfoSet.ShopCode);
            }
        }
    }
    [Serializable]
    public class SystemSetClientInfoSet
    {
        /// <summary>
        /// Written unquoted as CustId in the upgrade JSON, so only a numeric value yields valid
        /// JSON.
        /// </summary>
        public string ClientCode { get; set; }
        public string Token { get; set; }
        public string ClientName { get; set; }
        public string DealersNo { get; set; }
        public string DealersName { get; set; }
        public string Contacter { get; set; }
        public string Mobile { get; set; }
    }

    public class SystemSetShopInfoSet
    {
        public string ShopCode { get; set; }
        public string ShopType { get; set; }
        public string ShopName { get; set; }
        public string ShopMobile { get; set; }
        public string ShopAddress { get; set; }
        public string ShopDescription { get; set; }
        /// <summary>
        /// An int, so a non-numeric SynStatus element makes deserialization throw.
        /// </summary>
        public int SynStatus { get; set; }
    }
}
