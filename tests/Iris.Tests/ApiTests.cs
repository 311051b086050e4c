/*
 * Builds a second copy of the program in its own application domain, with a copied configuration
 * whose databases end in "_second" and whose instance is named "IRIS Second", and hosts its v1 and
 * v2 web services on a free loopback port. Tests reach it in two ways: directly over HTTP with
 * Basic credentials, or through the local site's external-instance client and controllers, which
 * register it, sync its orgs and read its resources. The class fixture starts the server once for
 * all tests and aborts its hosts at the end. Each test that registers an external instance removes
 * it again in a finally block, because the database is shared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Mvc;
using System.Xml.Linq;
using Autofac.Core.Lifetime;
using Autofac.Integration.Mvc;
using Autofac.Integration.Wcf;
using Iris.Core.Infrastructure;
using Iris.Core.Model;
using Iris.Mvc.Controllers;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Mvc.Api;
using Xunit;
using Instance = Iris.Hub.Core.Model.Instance;

namespace Iris.Tests
{
    /// <summary>
    /// The web services V1 and V2 and the federation with another instance. The other instance is this program again in its
    /// own application domain, with its own configuration and database, serving v1 and v2 as the site does (REST at rest, SOAP at soap).
    /// </summary>
    [Collection("Database")]
    public class ApiTests : IClassFixture<ApiTests.SecondInstance>
    {
        /// <summary>
        /// The same credentials serve both sides: Server.Start creates the API user with them in
        /// the second instance, and the tests send them or store them for the external-instance
        /// client.
        /// </summary>
        private const string ApiUsername = "api.tester";
        private const string ApiPassword = "Api-tester-password-16";
        private readonly SecondInstance _second;

        public ApiTests(SecondInstance second)
        {
            // xunit builds the fixture once for the class and hands the same object to every test
            // instance, so the second domain is started only once.
            _second = second;
        }

        /// <summary>The second instance: its domain and the server running in it.</summary>
        public class SecondInstance : IDisposable
        {
            public Server Server { get; }
            public string BaseUrl { get; }

            public SecondInstance()
            {
                // the tests' configuration with its own database and instance name, and the accounts' connection as in Web.config
                var config = XDocument.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
                // Every add attribute that holds "Database=" gets "_second" on its database name;
                // for example "Server=s;Database=Iris;" becomes "Server=s;Database=Iris_second;".
                // The pattern needs the ";" after the name, so a value with nothing after the name
                // is left as it is.
                foreach (var value in config.Descendants("add").Attributes().Where(a => a.Value.Contains("Database=")))
                    value.Value = Regex.Replace(value.Value, "Database=([^;]*);", "Database=$1_second;");
                // The copy is taken after the rename above, so "Authentication" points at the
                // _second database too. Single throws unless exactly one DatabaseContext entry
                // exists.
                var accounts = new XElement(config.Descendants("connectionStrings").Elements("add").Single(a => (string)a.Attribute("name") == "DatabaseContext"));
                accounts.SetAttributeValue("name", "Authentication");
                config.Descendants("connectionStrings").Single().Add(accounts);
                // ASyncAdds... and the instance test check this name, since it is what a sync
                // brings back from the second instance.
                config.Descendants("appSettings").Elements("add").Single(a => (string)a.Attribute("key") == "InstanceName").SetAttributeValue("value", "IRIS Second");
                // The file is written next to the binaries, and the new domain uses it as its
                // whole configuration file.
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Iris.Tests.second.config");
                config.Save(path);

                // Port 0 makes the system choose a free port. The listener only reserves it long
                // enough to read the number, and is then stopped so the service hosts can bind the
                // same port.
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                BaseUrl = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();

                // The new domain shares this base directory so it can load the same assemblies,
                // but it reads only the copied configuration.
                var domain = AppDomain.CreateDomain("IRIS Second", null, new AppDomainSetup
                    { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = path });
                // Server derives from MarshalByRefObject, so this is a proxy. Start, Stop and
                // ResourceId run in the second domain, and only strings, ints and exceptions cross
                // back.
                Server = (Server)domain.CreateInstanceAndUnwrap(typeof(Server).Assembly.FullName, typeof(Server).FullName);
                Server.Start(BaseUrl, ApiUsername, ApiPassword);
            }

            public void Dispose()
            {
                Server.Stop(); // the domain stays until the process ends: unloading it makes Mono crash in later tests
            }
        }

        /// <summary>
        /// Runs in the second instance's domain: its database (new), the site's container, an API user in the default org, a resource and
        /// a person, and v1/v2 hosted through AutofacServiceHostFactory with the endpoints and behaviours of Web.config.
        /// </summary>
        public class Server : MarshalByRefObject
        {
            /// <summary>
            /// The hosts opened by Start, one each for v1 and v2, kept so Stop can abort them.
            /// </summary>
            private readonly List<ServiceHostBase> _hosts = new List<ServiceHostBase>();
            /// <summary>
            /// Set by Start from the seeded resource. TheV2ProxyGetsAResourceOverSoap reads it
            /// across the domain boundary to ask for that resource by id.
            /// </summary>
            public int ResourceId { get; private set; }

            /// <summary>
            /// The order matters: the membership provider and configuration paths come first, then
            /// a fresh database, the membership tables, the seeded data, and finally the hosts,
            /// which resolve their services from the container captured on the way.
            /// </summary>
            public void Start(string baseUrl, string username, string password)
            {
                // the site's membership provider as Web.config names it (Mono reads <membership> from the program's configuration, xunit's here)
                typeof(System.Web.Security.Membership).GetField("provider", BindingFlags.NonPublic | BindingFlags.Static)
                    .SetValue(null, new WebMatrix.WebData.SimpleMembershipProvider());
                Site.WebPaths(); // System.Web has put its configuration in place of this domain's: back
                // Dropping the database named by DatabaseContext (the _second one here) before
                // DatabaseFixture.Start keeps data from an earlier run from staying behind.
                System.Data.Entity.Database.Delete("DatabaseContext");
                DatabaseFixture.Start();
                // WebSecurity keeps accounts in UserAccounts, with Id as the key and Username as
                // the login column; the final true lets it create its tables when they are
                // missing.
                WebMatrix.WebData.WebSecurity.InitializeDatabaseConnection("DatabaseContext", "UserAccounts", "Id", "Username", true);
                Autofac.ILifetimeScope container;
                using (var site = new Site())
                {
                    // A second org, so a sync has two orgs to bring over: the existing org 2,
                    // which the tests know as "Default", and this "Second station".
                    int station = site.Request().Resolve<IOrgService>().Add(new Org { Name = "Second station" }).Id;
                    var apiUser = site.Request().Controller<ApiUserController>();
                    // The API user is created with org ids 2 and the new station. The tests rely
                    // on Api type, since a standard account is refused by the services.
                    Require(apiUser.Create(new User { Name = "API Tester", Username = username, Type = UserType.Api }, password, new[] { 2, station }, "save"));
                    Require(site.Request().Controller<ResourceController>().Create(new Resource { Name = "Second pumper", OrgId = 2, StatusId = 1 }, "save", true));
                    Require(site.Request().Controller<PersonController>().Create(
                        new Person { Name = "Second firefighter", OrgId = 2, StatusId = 1, Contact = new Contact { OrgId = 2, Title = "Firefighter" } }, "save", true));
                    // Create returns only a redirect, so the resource's id is looked up by its
                    // unique name.
                    ResourceId = site.Request().Resolve<IResourceService>().GetAll().Single(r => r.Name == "Second pumper").Id;
                    // The container is taken out of the site before the site is disposed, and is
                    // then set again as the resolver for MVC and for the WCF host factory.
                    container = ((AutofacDependencyResolver)DependencyResolver.Current).ApplicationContainer;
                }
                // as the site's start (Global.asax) leaves them
                DependencyResolver.SetResolver(new AutofacDependencyResolver(container));
                // AutofacServiceHostFactory builds service instances from this container, so it
                // must be set before CreateServiceHost below.
                AutofacHostFactory.Container = container;

                foreach (var contract in new[] { typeof(Iris.Service.V1.IWebService), typeof(Iris.Service.V2.IWebService) })
                {
                    // The version is the namespace's last two characters in lower case:
                    // "Iris.Service.V1" gives "v1", so the base addresses are /v1 and /v2.
                    string version = contract.Namespace.Substring(contract.Namespace.Length - 2).ToLower();
                    // The service type is named by string: "Iris.Service.V2.WebService" for the V2
                    // contract. The factory resolves it from the container.
                    var host = new AutofacServiceHostFactory().CreateServiceHost(contract.Namespace + ".WebService", new[] { new Uri(baseUrl + "/" + version) });
                    // REST under /rest, which needs WebHttpBehavior for the contract's URI
                    // templates, and SOAP under /soap with a basic binding, both on the same
                    // contract.
                    var rest = new ServiceEndpoint(ContractDescription.GetContract(contract), new WebHttpBinding(), new EndpointAddress(baseUrl + "/" + version + "/rest"));
                    rest.Behaviors.Add(new WebHttpBehavior());
                    host.Description.Endpoints.Add(rest);
                    host.Description.Endpoints.Add(new ServiceEndpoint(ContractDescription.GetContract(contract), new BasicHttpBinding(), new EndpointAddress(baseUrl + "/" + version + "/soap")));
                    // Find returns null when a behaviour is absent. A ServiceHost adds
                    // ServiceAuthorizationBehavior and ServiceDebugBehavior by itself, so both are
                    // found here.
                    host.Description.Behaviors.Find<ServiceAuthorizationBehavior>().ServiceAuthorizationManager = new WebServiceAuthorizationManager();
                    host.Description.Behaviors.Find<ServiceDebugBehavior>().HttpHelpPageEnabled = false;
                    // Added before Open, because Open is what calls ApplyDispatchBehavior, which
                    // hooks the inspector into the dispatchers.
                    host.Description.Behaviors.Insert(0, new HttpRequest());
                    host.Open();
                    _hosts.Add(host);
                }
            }

            /// <summary>An assertion in this domain (xunit's exceptions don't cross to the tests' domain): the screen saved and redirected.</summary>
            private static void Require(object result)
            {
                // Any result other than a redirect fails. The message lists the ModelState errors
                // when the result is a ViewResult, and is left empty for any other result.
                if (!(result is RedirectToRouteResult))
                    throw new InvalidOperationException("Unexpected " + result + ": " + string.Join("; ", (result as ViewResult)?.ViewData.ModelState.Values
                        .SelectMany(v => v.Errors).Select(e => e.ErrorMessage) ?? new string[0]));
            }

            public void Stop()
            {
                // Abort closes at once, without waiting for calls in progress or handshakes with
                // clients.
                foreach (var host in _hosts) host.Abort();
            }
        }

        /// <summary>What ASP.NET gives each call on the site: an HttpContext for the request (this host is not under ASP.NET).</summary>
        private class HttpRequest : IServiceBehavior, IDispatchMessageInspector
        {
            /// <summary>
            /// Nothing to add or check. Only ApplyDispatchBehavior does work.
            /// </summary>
            public void AddBindingParameters(ServiceDescription d, ServiceHostBase h, System.Collections.ObjectModel.Collection<ServiceEndpoint> e, BindingParameterCollection p) { }
            public void Validate(ServiceDescription d, ServiceHostBase h) { }

            public void ApplyDispatchBehavior(ServiceDescription description, ServiceHostBase host)
            {
                // ChannelDispatchers exist only once the host opens. Each endpoint gets this same
                // instance at position 0, so it runs before any other inspector. It keeps no
                // per-call state of its own: the context travels in the correlation state.
                foreach (var endpoint in host.ChannelDispatchers.OfType<ChannelDispatcher>().SelectMany(c => c.Endpoints))
                    endpoint.DispatchRuntime.MessageInspectors.Insert(0, this);
            }

            public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
            {
                // The To header carries the full request URL, which the HttpContext needs because
                // there is no ASP.NET request.
                Uri uri = request.Headers.To;
                // Only added when the channel gave none, so a real caller address is kept.
                if (!request.Properties.ContainsKey(RemoteEndpointMessageProperty.Name)) // the caller's address, as ASP.NET's channel gives it
                    request.Properties[RemoteEndpointMessageProperty.Name] = new RemoteEndpointMessageProperty("127.0.0.1", 0);
                var http = new HttpContext(new System.Web.HttpRequest("", uri.GetLeftPart(UriPartial.Path), uri.Query.TrimStart('?')), new HttpResponse(new StringWriter()));
                HttpContext.Current = http;
                // WCF passes the returned object back as correlationState to BeforeSendReply for
                // the same call.
                return http;
            }

            public void BeforeSendReply(ref Message reply, object correlationState)
            {
                ((correlationState as HttpContext)?.Items[MatchingScopeLifetimeTags.RequestLifetimeScopeTag] as IDisposable)?.Dispose();
                HttpContext.Current = null;
            }
        }

        /// <summary>A GET with Basic credentials: the status and the body.</summary>
        private static Tuple<HttpStatusCode, string> Get(string url, string username, string password)
        {
            // The Authorization header is set by hand, so the credentials go with the first
            // request rather than after a 401 challenge.
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes(username + ":" + password));
            try
            {
                using (var response = (HttpWebResponse)request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream()))
                    return Tuple.Create(response.StatusCode, reader.ReadToEnd());
            }
            catch (WebException e) when (e.Response != null)
            {
                // An error response such as 401 gives its status and an empty body. A WebException
                // with no response, such as a refused connection, still propagates.
                return Tuple.Create(((HttpWebResponse)e.Response).StatusCode, "");
            }
        }

        /// <summary>Takes an external instance out again, with what it brought (the other tests expect the local instance alone).</summary>
        private static void RemoveExternalInstance(Site site, int id)
        {
            // The client's scheduled job is keyed by the instance id as a string. Rows that point
            // at the instance go before the Instance row itself, and a single Save at the end
            // applies them all.
            site.Request().Resolve<IScheduler>().Remove(typeof(IExternalInstanceIrisClient), id.ToString());
            var repository = site.Request().Resolve<IRepository>();
            repository.RemoveAll<UserInstanceOrgRole>(r => r.InstanceId == id);
            repository.RemoveAll<InstanceOrg>(o => o.ParentId == id);
            repository.RemoveAll<InstanceApiUser>(u => u.ParentId == id);
            repository.Remove<Instance>(id);
            repository.Save();
        }

        [Fact]
        public void AnApiUserGetsTheInstancesResourcesAndPersonnelAsXml()
        {
            // v1 with sorting and paging parameters. Single means the second instance holds
            // exactly one resource, the seeded one, under the V1 XML namespace.
            var resources = Get(_second.BaseUrl + "/v1/rest/Resource/Header?sort=name&asc=true&offset=0&page=1", ApiUsername, ApiPassword);
            Assert.Equal(HttpStatusCode.OK, resources.Item1);
            Assert.Equal("Second pumper", XDocument.Parse(resources.Item2).Descendants(XName.Get("Name", "http://www.ptaccenter.org/Iris.Core.Api.V1")).Single().Value);

            // The same check against v2 for personnel, with the V2 namespace.
            var personnel = Get(_second.BaseUrl + "/v2/rest/Person/Header", ApiUsername, ApiPassword);
            Assert.Equal(HttpStatusCode.OK, personnel.Item1);
            Assert.Equal("Second firefighter", XDocument.Parse(personnel.Item2).Descendants(XName.Get("Name", "http://www.ptaccenter.org/Iris.Core.Api.V2")).Single().Value);
        }

        [Fact]
        public void AWrongPasswordOrAUserWhoIsNotAnApiUserIsRefused()
        {
            // The right API user with a wrong password, and then an account that is not an API
            // user, are each expected to get 401.
            Assert.Equal(HttpStatusCode.Unauthorized, Get(_second.BaseUrl + "/v2/rest/Resource/Header", ApiUsername, "wrong").Item1);
            Assert.Equal(HttpStatusCode.Unauthorized, Get(_second.BaseUrl + "/v1/rest/Org", "admin", "admin123").Item1);
        }

        [Fact]
        public void TheV2ProxyGetsAResourceOverSoap()
        {
            using (var site = new Site())
            {
                Site.WebPaths(); // the configuration (the client endpoints) back in place after the site's start
                var repository = site.Request().Resolve<IRepository>();
                // The other fields are filler. ApplicationApiUrl points the client at the second
                // instance's v2 SOAP endpoint.
                var instance = repository.Add(new Instance { InstanceId = "N/A", Name = "SOAP test", Version = "N/A", OperatingSystem = "N/A", Database = "N/A",
                    IpAddress = "N/A", Updated = DateTime.Now, ApplicationApiUrl = _second.BaseUrl + "/v2/soap" });
                // Saved first so instance.Id is set before the InstanceApiUser refers to it.
                repository.Save();
                repository.Add(new InstanceApiUser { InstanceId = instance.Id, Username = ApiUsername, Password = ApiPassword });
                repository.Save();

                try
                {
                    // The client reads the URL and credentials stored above by the instance id.
                    var client = new ExternalInstanceIrisClient(repository, site.Resolve<ISystemSettingsProvider>(), instance.Id);
                    var resource = client.GetResource(_second.Server.ResourceId);

                    Assert.Equal("Second pumper", resource.Name);
                    // The resource belongs to the second instance's org 2, which is named
                    // "Default".
                    Assert.Equal("Default", resource.Org.Name);
                }
                finally
                {
                    RemoveExternalInstance(site, instance.Id);
                }
            }
        }

        [Fact]
        public void ASyncAddsAllTheInstancesNewOrgsAndTakesTheNewNameOfOneItHas()
        {
            using (var site = new Site())
            {
                Site.WebPaths(); // the configuration (the client endpoints) back in place after the site's start
                var repository = site.Request().Resolve<IRepository>();
                var instance = repository.Add(new Instance { InstanceId = "N/A", Name = "Sync test", Version = "N/A", OperatingSystem = "N/A", Database = "N/A",
                    IpAddress = "N/A", Updated = DateTime.Now, ApplicationApiUrl = _second.BaseUrl + "/v2/soap" });
                repository.Save();
                repository.Add(new InstanceApiUser { InstanceId = instance.Id, Username = ApiUsername, Password = ApiPassword });
                repository.Save();

                try
                {
                    var client = new ExternalInstanceIrisClient(repository, site.Resolve<ISystemSettingsProvider>(), instance.Id);
                    // The first sync is expected to store exactly the second instance's two orgs
                    // under this instance.
                    client.Update();
                    Assert.Equal(new[] { "Default", "Second station" },
                        repository.GetAll<InstanceOrg>().Where(o => o.ParentId == instance.Id).Select(o => o.Name).OrderBy(n => n).ToArray());

                    // the stored org's name is not the remote's (as after a rename there): the next sync takes the remote's
                    repository.GetAll<InstanceOrg>().Single(o => o.ParentId == instance.Id && o.Name == "Second station").Name = "Old name";
                    // After the rename there must still be exactly the two orgs with the remote
                    // names, so the stored row was renamed and no duplicate was added.
                    repository.Save();
                    client.Update();
                    Assert.Equal(new[] { "Default", "Second station" },
                        repository.GetAll<InstanceOrg>().Where(o => o.ParentId == instance.Id).Select(o => o.Name).OrderBy(n => n).ToArray());
                }
                finally
                {
                    RemoveExternalInstance(site, instance.Id);
                }
            }
        }

        [Fact]
        public void AnInstanceAddedByItsV1OrV2UrlShowsItsOrgsAndItsResourcesAreFoundAndViewed()
        {
            using (var site = new Site())
            {
                Site.WebPaths(); // the configuration (the client endpoints) back in place after the site's start
                // the local instance named on its set-up screen: a new external instance is named "[Instance Name]" until it is synced
                var instances = site.Request().Resolve<IInstanceService>();
                var local = instances.Get();
                string localName = local.Name;
                // A temporary name. The finally block puts back localName.
                local.Name = "IRIS Test (local)";
                instances.Update(local);
                // id stays 0 when Create fails, so the finally only removes an instance that was
                // actually created.
                int id = 0;
                try
                {
                    var created = site.Request().Controller<ExternalInstanceController>().Create(_second.BaseUrl + "/v1/soap", ApiUsername, ApiPassword, "save");
                    Assert.True(created is RedirectToRouteResult, string.Join("; ", (created as ViewResult)?.ViewData.ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage) ?? new string[0]));
                    // The new external instance's id comes from the redirect's route values.
                    id = (int)((RedirectToRouteResult)created).RouteValues["id"];
                    // The instance is first edited to the v1 SOAP URL, then to v2, and each pass
                    // checks that sync, search and view still work. The password goes as asterisks
                    // rather than ApiPassword, and the save is still expected to redirect.
                    foreach (var url in new[] { _second.BaseUrl + "/v1/soap", _second.BaseUrl + "/v2/soap" })
                    {
                        // saving syncs the instance and its orgs
                        Assert.IsType<RedirectToRouteResult>(site.Request().Controller<ExternalInstanceController>().Edit(id, url, ApiUsername, "********", null, "save"));
                        var edit = (ViewResult)site.Request().Controller<ExternalInstanceController>().Edit(id);
                        Assert.Equal("IRIS Second", ((Instance)edit.Model).Name);
                        var org = ((IEnumerable<InstanceOrg>)edit.ViewBag.Orgs).Single(o => o.Name == "Default");

                        // Each org id is "instance-org": "1-2" for org 2 of instance 1, and id +
                        // "-" + org.Id for the stored external "Default" org.
                        var search = (ViewResult)site.Request().Controller<ResourceController>().SearchAdvanced(new ResourceQuery(), instanceOrgIds: new[] { "1-2", id + "-" + org.Id });
                        // Exactly one result is expected from the external instance.
                        var found = ((IEnumerable<InstanceAssetHeader>)search.Model).Single(h => h.InstanceId == id);
                        Assert.Equal("Second pumper", found.AssetName);

                        var view = (ViewResult)site.Request().Controller<ResourceController>().ViewExternal(id, found.AssetId);
                        Assert.Equal("Second pumper", ((Resource)view.Model).Name);
                    }

                    // a viewer with a role in one of its orgs finds its resources there, and is refused a search that names no org (all of them)
                    var repository = site.Request().Resolve<IRepository>();
                    var viewer = repository.Add(new User { Username = "api.viewer", Name = "API Viewer", Type = UserType.Standard });
                    // The role id, and the local row id of the external instance's "Default" org.
                    int roleId = repository.GetByName<Miroro.Common.Core.Model.Role>("Resource Viewer").Id, orgId = repository.GetAll<InstanceOrg>().Single(o => o.ParentId == id && o.Name == "Default").Id;
                    // The viewer gets the same role in local org 2 and in the external Default
                    // org.
                    repository.Add(new UserOrgRole { ParentId = viewer.Id, OrgId = 2, RoleId = roleId });
                    repository.Add(new UserInstanceOrgRole { ParentId = viewer.Id, InstanceId = id, OrgId = orgId, RoleId = roleId });
                    repository.Save();
                    var named = site.Request("api.viewer").Resolve<IResourceService>().Search(new[] { new InstanceAssetQuery(id, new ResourceQuery { OrgIds = new[] { orgId } }) });
                    Assert.Equal("Second pumper", named.Single().AssetName);
                    // A query with no OrgIds covers all orgs, and it is expected to throw.
                    // GetBaseException reaches the innermost exception's message.
                    var refused = Assert.ThrowsAny<Exception>(() => site.Request("api.viewer").Resolve<IResourceService>().Search(new[] { new InstanceAssetQuery(id, new ResourceQuery()) }));
                    Assert.StartsWith("Not authorized for Organization IDs", refused.GetBaseException().Message);
                }
                finally
                {
                    // The local instance's name is restored through a new request whether or not
                    // the test passed.
                    if (id != 0) RemoveExternalInstance(site, id);
                    instances = site.Request().Resolve<IInstanceService>();
                    local = instances.Get();
                    local.Name = localName;
                    instances.Update(local);
                }
            }
        }
    }
}
