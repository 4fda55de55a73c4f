/*
 * Reads the products file beside the test assembly through QuaraNexivation, with no server or
 * proxy. The tests check which products a client gets, the fields each one was registered with,
 * and the null result when the file can't be read.
 */
using System;
using System.IO;
using VelviRio;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class ProductsTests
    {
        [Fact]
        public void AnyClientGetsTheExpiredProductsOnly()
        {
            IQuaraNexivationProducts products = new QuaraNexivation().GetActivationProducts("");

            // An empty client stands for any client. Exactly two products are expected, Office
            // Translator before Web Dictionary.
            Assert.Equal(2, products.ProductsCount);
            Assert.Equal("Office Translator", products.GetProduct(0).Name);
            Assert.Equal("Web Dictionary", products.GetProduct(1).Name);
        }

        [Fact]
        public void NamedClientGetsItsProductAsRegistered()
        {
            IQuaraNexivationProducts products = new QuaraNexivation().GetActivationProducts("Mail");

            Assert.Equal(1, products.ProductsCount);
            IQuaraNexivationProduct product = products.GetProduct(0);
            Assert.Equal("Web Dictionary", product.Name);
            Assert.Equal("WD-310", product.ProductID);
            Assert.Equal("7720-0155-3409", product.LicNumber);
            Assert.Equal("IC-81D3-0B6E", product.InstallCode);
            // The product read for Mail has no URL while Office's product has one, so the URL
            // comes back as registered and isn't filled with a default.
            Assert.Equal("", product.ActivationURL);
            Assert.Equal("http://activation.example/activation/get_acode.php",
                new QuaraNexivation().GetActivationProducts("Office").GetProduct(0).ActivationURL);
        }

        [Fact]
        public void UnreadableRegistrationGivesNull()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "products.xml");
            // The file is moved away and put back in finally. Parallel tests are disabled for the
            // assembly, so no other test reads the file meanwhile.
            File.Move(file, file + ".away");
            try
            {
                Assert.Null(new QuaraNexivation().GetActivationProducts(""));
            }
            finally
            {
                File.Move(file + ".away", file);
            }
        }
    }
}
