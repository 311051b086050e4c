// Stand-in for the IRIS Hub, the REST server at the HubServiceUrl setting, written from its callers in Iris.Core:
// InstanceHubClient (POST Instance, POST InstanceMetric: DataContract XML bodies, answered "true"),
// ReleaseHubClient (GET Release -> the newest ReleaseDto) and DirectoryService (GET Directory?q&s&a&o&p ->
// DirectoryListingSet of the instances posted with IsDirectoryListable, GET Directory/{instanceId} -> DirectoryListingDto).
// Answers are JSON (DataContractJsonSerializer), which RestSharp's Execute<T> reads by the content type.
// GET InstanceMetric lists the metrics posted (latest per instance and metric), for tests.
// Usage: mono IrisHub.exe <port> <releases.xml> [pageSize, default 10]; listens on http://127.0.0.1:<port>/ only.
// The releases file is a DataContract list of ReleaseDto (see releases.xml beside this file).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using Iris.Hub.Core.Api.V1;
using Iris.Hub.Core.Model;
using Miroro.Common.Core.Utility;

namespace IrisHub
{
    internal static class Program
    {
        private static readonly Dictionary<string, Instance> Instances = new Dictionary<string, Instance>();
        private static readonly Dictionary<string, InstanceMetricDto> Metrics = new Dictionary<string, InstanceMetricDto>();
        private static List<ReleaseDto> _releases;
        private static int _pageSize = 10;

        private static void Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: mono IrisHub.exe <port> <releases.xml> [pageSize]");
                Environment.Exit(2);
            }

            using (var stream = File.OpenRead(args[1]))
                _releases = (List<ReleaseDto>)new DataContractSerializer(typeof(List<ReleaseDto>)).ReadObject(stream);
            if (args.Length > 2)
                _pageSize = int.Parse(args[2]);

            var prefix = $"http://127.0.0.1:{int.Parse(args[0])}/";
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine($"IRIS Hub stand-in listening on {prefix} ({_releases.Count} releases)");

            while (true)
            {
                var context = listener.GetContext();
                try
                {
                    Handle(context);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                    Write(context, 500, "text/plain", ex.Message);
                }
            }
        }

        private static void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var segments = request.Url.AbsolutePath.Trim('/').Split('/');
            var resource = segments[0].ToLowerInvariant();
            var isGet = request.HttpMethod == "GET";
            Console.WriteLine($"{request.HttpMethod} {request.Url.PathAndQuery}");

            if (request.HttpMethod == "POST" && resource == "instance" && segments.Length == 1)
            {
                var dto = Read<InstanceDto>(request);
                Instances[dto.InstanceId] = ToInstance(dto);
                Write(context, 200, "text/plain", "true");
            }
            else if (request.HttpMethod == "POST" && resource == "instancemetric" && segments.Length == 1)
            {
                var dto = Read<InstanceMetricDto>(request);
                Metrics[dto.InstanceId + "/" + dto.MetricName] = dto;
                Write(context, 200, "text/plain", "true");
            }
            else if (isGet && resource == "instancemetric" && segments.Length == 1)
            {
                WriteJson(context, Metrics.Values.ToList());
            }
            else if (isGet && resource == "release" && segments.Length == 1)
            {
                var newest = _releases.OrderByDescending(r => r.Version).FirstOrDefault();
                if (newest == null)
                    Write(context, 404, "text/plain", "no release");
                else
                    WriteJson(context, newest);
            }
            else if (isGet && resource == "directory" && segments.Length == 1)
            {
                WriteJson(context, GetListings(request));
            }
            else if (isGet && resource == "directory" && segments.Length == 2)
            {
                var instanceId = Uri.UnescapeDataString(segments[1]);
                if (Instances.TryGetValue(instanceId, out var instance) && instance.IsDirectoryListable)
                    WriteJson(context, new DirectoryListingDto(instance));
                else
                    Write(context, 404, "text/plain", "no listing " + instanceId);
            }
            else
            {
                Write(context, 404, "text/plain", "not found");
            }
        }

        private static DirectoryListingSet GetListings(HttpListenerRequest request)
        {
            var query = request.QueryString["q"];
            var sort = request.QueryString["s"];
            var ascending = request.QueryString["a"];
            var offset = request.QueryString["o"];
            var page = request.QueryString["p"];

            var listed = Instances.Values.Where(i => i.IsDirectoryListable);
            if (!string.IsNullOrEmpty(query))
            {
                listed = listed.Where(i => new[] { i.Name, i.OrganizationName, i.OrganizationCity, i.OrganizationStateOrProvince, i.OrganizationPostalCode }
                    .Any(field => field != null && field.IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0));
            }

            var order = page != null ? new OrderedPage { Page = int.Parse(page) } : new OrderedOffset();
            order.Offset = offset != null ? int.Parse(offset) : 0;
            order.SetOrder(typeof(Instance), string.IsNullOrEmpty(sort) ? "Name" : sort, ascending == null || bool.Parse(ascending));

            var orderers = new OrdererList<Instance> { new Orderer<Instance, string>(m => m.Name) };
            var listings = order.GetPage(listed.AsQueryable(), orderers, _pageSize).ToList();

            return order is OrderedPage orderedPage ? new DirectoryListingSet(listings, orderedPage) : new DirectoryListingSet(listings, order);
        }

        private static Instance ToInstance(InstanceDto dto)
        {
            return new Instance
            {
                InstanceId = dto.InstanceId,
                Name = dto.InstanceName,
                Version = dto.Version,
                OperatingSystem = dto.OperatingSystem,
                Database = dto.Database,
                ContactName = dto.ContactName,
                ContactEmail = dto.ContactEmail,
                ContactPhone = dto.ContactPhone,
                OrganizationName = dto.OrganizationName,
                OrganizationCity = dto.OrganizationCity,
                OrganizationStateOrProvince = dto.OrganizationStateOrProvince,
                OrganizationPostalCode = dto.OrganizationPostalCode,
                OrganizationSupportedPopulation = dto.OrganizationSupportedPopulation,
                IsDirectoryListable = dto.IsDirectoryListable,
                ApplicationApiUrl = dto.ApplicationApiUrl,
                Updated = DateTime.Now
            };
        }

        private static T Read<T>(HttpListenerRequest request)
        {
            return (T)new DataContractSerializer(typeof(T)).ReadObject(request.InputStream);
        }

        private static void WriteJson(HttpListenerContext context, object value)
        {
            using (var stream = new MemoryStream())
            {
                new DataContractJsonSerializer(value.GetType()).WriteObject(stream, value);
                Write(context, 200, "application/json; charset=utf-8", Encoding.UTF8.GetString(stream.ToArray()));
            }
        }

        private static void Write(HttpListenerContext context, int status, string contentType, string body)
        {
            var bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.OutputStream.Close();
        }
    }
}
