/*
 * Command-line activation: on one QuaraNexivation set up from the switches, it checks the
 * connection, reads the products that need activation for the given client, fetches the
 * registration form, fills in fields from id=value arguments and tries to activate each product
 * with that one form. Exit code 1 marks a connection, registration or form error. Otherwise it
 * returns 0, even when an activation is refused.
 */
using System;
using System.Collections.Generic;
using VelviRio;

namespace TellaTra
{
    static class Program
    {
        // TellaTra.exe [-lang xx] [-proxy host] [-user name] [-password text] [client] [id=value ...]
        static int Main(string[] args)
        {
            AppDomain.CurrentDomain.AssemblyResolve += InteropLoader.AssemblyResolveCallBack;

            QuaraNexivation activation = new QuaraNexivation();
            string client = "";
            Dictionary<string, string> fields = new Dictionary<string, string>();
            for (int i = 0; i < args.Length; i++)
            {
                // Each switch consumes the argument after it, so "-proxy host" is read as one pair
                // and i skips past the host.
                if (args[i] == "-lang") activation.LangID = args[++i];
                else if (args[i] == "-proxy") activation.ProxyServer = args[++i];
                else if (args[i] == "-user") activation.ProxyUser = args[++i];
                else if (args[i] == "-password") activation.ProxyPassword = args[++i];
                else if (args[i].Contains("="))
                {
                    // This splits at the first '=' only, so "a=b=c" sets field a to "b=c". A
                    // repeated id keeps its last value, and a bare word is taken as the client,
                    // with the last one winning.
                    string[] pair = args[i].Split(new[] { '=' }, 2);
                    fields[pair[0]] = pair[1];
                }
                else client = args[i];
            }

            IConnectionState connection = activation.CheckConnection();
            Console.WriteLine("Connection: need proxy {0}, need authorization {1}", connection.NeedProxy, connection.NeedAuthorization);
            // Needing a proxy or authorization doesn't stop the run on its own; only a non-empty
            // error does.
            if (connection.ConnectionError.Length > 0)
            {
                Console.WriteLine("Connection error: " + connection.ConnectionError);
                return 1;
            }

            IQuaraNexivationProducts products = activation.GetActivationProducts(client);
            if (products == null)
            {
                Console.WriteLine("The product registration can't be read.");
                return 1;
            }
            if (products.ProductsCount == 0)
            {
                Console.WriteLine("No product needs activation.");
                return 0;
            }
            for (int i = 0; i < products.ProductsCount; i++)
            {
                IQuaraNexivationProduct product = products.GetProduct(i);
                Console.WriteLine("Product {0}: id {1}, licence {2}, install code {3}, activation URL {4}",
                    product.Name, product.ProductID, product.LicNumber, product.InstallCode, product.ActivationURL);
            }

            IExtendedInfo form = activation.GetExtendedInfo("");
            if (form.ErrorString.Length > 0)
            {
                Console.WriteLine("Registration form: " + form.ErrorString);
                return 1;
            }
            for (int i = 0; i < form.UserInfoCount; i++)
            {
                IUserInfo field = form.GetUserInfo(i);
                List<string> variants = new List<string>();
                for (int j = 0; j < field.ValueVariantsCount; j++)
                    variants.Add(field.GetValueVariant(j));
                Console.WriteLine("Field {0} \"{1}\" ({2}) = \"{3}\" [{4}]", field.ID, field.Description, field.Type, field.Value, string.Join(", ", variants));
                // The override comes after printing, so the listing shows the form's own default
                // value. Ids that aren't in the form are ignored.
                if (fields.ContainsKey(field.ID))
                    field.Value = fields[field.ID];
            }

            for (int i = 0; i < products.ProductsCount; i++)
            {
                IQuaraNexivationProduct product = products.GetProduct(i);
                // Every product is sent with the same form, so the command-line overrides apply to
                // all of them.
                if (activation.ActivateProduct(product, form))
                    Console.WriteLine("{0} activated: access code {1}", product.Name, product.AccessCode);
                else
                    Console.WriteLine("{0} not activated: {1}", product.Name, product.Error);
            }
            return 0;
        }
    }
}
