// Stand-in for the interop assembly of the local product registration COM library, which can't be had here.
// It holds only the members that VelviRio calls: the session reads the registered products from
// products.xml beside this assembly.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;

namespace PROMTPROLib
{
    public enum tagTRYPACKSTATE
    {
        TRY_PACK_EXPIRED2 = 2,
        TRY_PACK_EXPIRED3 = 3
    }

    public class PromtProductSession2Class : ComObject
    {
        static PromtProductSession2Class()
        {
            // Makes each new session a COM object to Mono, so that Marshal.ReleaseComObject accepts it.
            ExtensibleClassFactory.RegisterObjectCreationCallback(delegate(IntPtr aggregator) { return Marshal.GetIUnknownForObject(new object()); });
        }

        public PromtProducts2Class Products { get; private set; }

        // Throws when products.xml is missing or can't be read. CodeBase, not Location: a test host may shadow-copy the assembly.
        public void Open()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(Path.GetDirectoryName(new Uri(typeof(PromtProductSession2Class).Assembly.CodeBase).LocalPath), "products.xml"));
            Products = new PromtProducts2Class();
            foreach (XmlElement node in doc.SelectNodes("products/product"))
                Products.List.Add(new PromtProduct2Class(node));
        }
    }

    public class PromtProducts2Class
    {
        internal readonly List<PromtProduct2Class> List = new List<PromtProduct2Class>();

        public int CountProducts => List.Count;

        public object get_PromtProductByIndex(int index) => List[index];
    }

    public class PromtProduct2Class
    {
        private readonly XmlElement node;

        internal PromtProduct2Class(XmlElement node)
        {
            this.node = node;
            PromtProductClients = new PromtProductClients2Class();
            foreach (XmlElement client in node.SelectNodes("client"))
                PromtProductClients.List.Add(new PromtProductClient2Class { Name = client.GetAttribute("name") });
        }

        public string Name => node.GetAttribute("name");
        public string PI => node.GetAttribute("pi");
        public string SerialNumber => node.GetAttribute("serial");
        public string ID => node.GetAttribute("id");
        public PromtProductClients2Class PromtProductClients { get; }

        public string get_Value(string name)
        {
            foreach (XmlElement value in node.SelectNodes("value"))
                if (value.GetAttribute("name") == name)
                    return value.InnerText;
            return "";
        }

        // A product without a try pack state hasn't expired.
        public void GetTryPack(ref tagTRYPACKSTATE state, ref object expiryDate)
        {
            string trypack = node.GetAttribute("trypack");
            state = trypack.Length > 0 ? (tagTRYPACKSTATE)Enum.Parse(typeof(tagTRYPACKSTATE), trypack) : 0;
            expiryDate = DateTime.Parse(node.GetAttribute("expires"), CultureInfo.InvariantCulture);
        }
    }

    public class PromtProductClients2Class
    {
        internal readonly List<PromtProductClient2Class> List = new List<PromtProductClient2Class>();

        public int CountClients => List.Count;

        public object get_PromtProductClient(int index) => List[index];
    }

    public class PromtProductClient2Class
    {
        public string Name { get; internal set; }
    }
}
