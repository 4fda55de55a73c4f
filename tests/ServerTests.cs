using VelviRio;
using Xunit;

namespace Tests
{
    public class FormTests
    {
        [Fact]
        public void FieldsComeBackWithLabelsTypesDefaultsAndVariants()
        {
            QuaraNexivation activation = new QuaraNexivation { ProxyServer = "127.0.0.1" };
            IExtendedInfo form;
            // The form is fetched while the server runs but checked after it has stopped, so its
            // fields must already be held in the returned object.
            using (new ServerProcess())
                form = activation.GetExtendedInfo("");

            Assert.Equal("", form.ErrorString);
            Assert.Equal(4, form.UserInfoCount);
            Assert.Equal("E-mail", form.GetUserInfo(1).Description);
            Assert.Equal("text", form.GetUserInfo(1).Type);
            Assert.Equal("", form.GetUserInfo(1).Value);
            Assert.Equal("pass", form.GetUserInfo(2).Type);
            IUserInfo country = form.GetUserInfo(3);
            Assert.Equal("country", country.ID);
            Assert.Equal("select", country.Type);
            Assert.Equal("United Kingdom", country.Value);
            Assert.Equal(3, country.ValueVariantsCount);
            Assert.Equal("France", country.GetValueVariant(2));
        }

        [Fact]
        public void RussianLabelsComeBackIntact()
        {
            QuaraNexivation activation = new QuaraNexivation { ProxyServer = "127.0.0.1", LangID = "ru" };
            IExtendedInfo form;
            using (new ServerProcess())
                form = activation.GetExtendedInfo("");

            // The server encodes ru pages as windows-1251, so these strings match only if the
            // reply is decoded in that code page.
            Assert.Equal("Электронная почта", form.GetUserInfo(1).Description);
            Assert.Equal("Россия", form.GetUserInfo(3).Value);
        }

        [Fact]
        public void NoServerGivesTheReason()
        {
            // No server is started here, so the connection to the proxy port fails and the error
            // carries the reason.
            IExtendedInfo form = new QuaraNexivation { ProxyServer = "127.0.0.1" }.GetExtendedInfo("");

            Assert.Contains("Connection refused", form.ErrorString);
        }
    }

    public class ActivationTests
    {
        [Fact]
        public void ServerRefusesTheProductAndGetsTheChangedField()
        {
            QuaraNexivation activation = new QuaraNexivation { ProxyServer = "127.0.0.1" };
            // Products come from the local registration, so they can be read before the server
            // starts.
            IQuaraNexivationProduct product = activation.GetActivationProducts("Office").GetProduct(0);
            using (ServerProcess server = new ServerProcess())
            {
                IExtendedInfo form = activation.GetExtendedInfo("");
                form.GetUserInfo(1).Value = "ann@example.com";

                Assert.False(activation.ActivateProduct(product, form));
                Assert.Equal("Product OT-900 with licence 5012-3344-7781 can't be activated.", product.Error);
                Assert.Equal("", product.AccessCode);
                // The edited e-mail appears as a query parameter after the product id, licence,
                // install code and language. The trailing newline shows the URL ends there, and
                // carriage returns are removed so the match holds with either line ending.
                Assert.Contains("get_acode.php?product_id=OT-900&license=5012-3344-7781&i_code=IC-4F2A-9C07&lang=en&email=ann@example.com\n", server.Output.Replace("\r", ""));
            }
        }

        [Fact]
        public void NoAnswerGivesFalse()
        {
            QuaraNexivation activation = new QuaraNexivation { ProxyServer = "127.0.0.1" };
            IQuaraNexivationProduct product = activation.GetActivationProducts("").GetProduct(1);
            IExtendedInfo form;
            using (new ServerProcess())
                form = activation.GetExtendedInfo("");

            // The server is gone by this point, so the activation request gets no answer.
            Assert.False(activation.ActivateProduct(product, form));
        }
    }

    public class ConnectionTests
    {
        [Fact]
        public void ProxyThatNeedsCredentials()
        {
            QuaraNexivation activation = new QuaraNexivation { ProxyServer = "127.0.0.1" };
            using (new ServerProcess("-user ann -password secret"))
            {
                IConnectionState state = activation.CheckConnection();
                // Without credentials the server replies 407 with a Proxy-Authenticate header, and
                // the check reports that both a proxy and authorization are needed.
                Assert.True(state.NeedProxy);
                Assert.True(state.NeedAuthorization);

                activation.ProxyUser = "ann";
                activation.ProxyPassword = "secret";
                state = activation.CheckConnection();
                Assert.False(state.NeedProxy);
                Assert.Equal("", state.ConnectionError);
            }
        }

        [Fact]
        public void NoServerGivesAnError()
        {
            Assert.NotEqual("", new QuaraNexivation { ProxyServer = "127.0.0.1" }.CheckConnection().ConnectionError);
        }
    }

    public class ProgramTests
    {
        [Fact]
        public void ListsTheExpiredProductsAndPrintsTheRefusal()
        {
            string output;
            using (new ServerProcess())
                output = ServerProcess.Mono("TellaTra/bin/Debug/net48/TellaTra.exe -proxy 127.0.0.1 email=ann@example.com").StandardOutput.ReadToEnd();

            Assert.Contains("Product Office Translator: id OT-900", output);
            Assert.Contains("Product Web Dictionary: id WD-310", output);
            // Text Checker is registered but isn't among the products listed for the empty client.
            Assert.DoesNotContain("Text Checker", output);
            Assert.Contains("Web Dictionary not activated: Product WD-310 with licence 7720-0155-3409 can't be activated.", output);
        }
    }
}
