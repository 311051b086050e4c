/*
 * Serves directory Instance records by querying a remote hub REST service rather than the
 * repository passed to the base class. Listing calls send query, sort and paging parameters to the
 * "Directory" resource. The paging totals in each response are written back into the supplied
 * offset object. The unpaged overloads rely on that write-back to learn the page count from the
 * first page, then fetch the remaining pages in parallel and join them in page order. Single
 * lookups use "Directory/{instanceId}", and every returned DTO is mapped to an Instance by
 * ConvertToInstance.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Linq;
using Iris.Hub.Core.Model;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Miroro.Common.Core.Utility;
using RestSharp;
using System.Threading.Tasks;
using Iris.Hub.Core.Api.V1;


namespace Iris.Core.Model
{
    public class DirectoryService : ModelEntityService<Instance, IDirectoryService>, IDirectoryService
    {
        /// <summary>
        /// Base address of the hub service, read once from system settings; a new RestClient is
        /// built from it on each request.
        /// </summary>
        private readonly string _hubServiceUrl;

        public DirectoryService( IRepository repository, IAuthorizer authorizer, ILogger<IDirectoryService> logger, IUserSettingsProvider settings )
            : base( repository, authorizer, logger, settings )
        {
            _hubServiceUrl = settings.GetSystemValue<string>( CustomSettings.HubServiceUrl );
        }

        public override IEnumerable<Instance> GetAll()
        {
            return GetListings( null );
        }

        public override IEnumerable<Instance> GetAll( OrderedOffset orderedOffset )
        {
            return GetListings( null, orderedOffset );
        }

        public override IEnumerable<Instance> Search( string query )
        {
            return GetListings( query );
        }

        public override IEnumerable<Instance> Search( string query, OrderedOffset orderedOffset )
        {
            return GetListings( query, orderedOffset );
        }

        public override Instance Get( string instanceId )
        {
            return GetListing( instanceId );
        }

        /// <summary>
        /// Fetches every page. The first call fills initialOffset.PageCount, and pages Page+1
        /// through PageCount are then requested concurrently. For example, if the first response
        /// leaves Page at 1 and PageCount at 4, the exclusive upper bound of 5 makes Parallel.For
        /// cover pages 2, 3 and 4.
        /// </summary>
        private IEnumerable<Instance> GetListings( string query )
        {
            var pageMap = new ConcurrentDictionary<int, IEnumerable<Instance>>();
            var initialOffset = new OrderedPage{};
            
            // The fetch in the value argument runs before GetOrAdd is called, so the first page
            // has completed before PageCount is read on the next line.
            pageMap.GetOrAdd(initialOffset.Page, GetListings(query, initialOffset));
            Parallel.For( initialOffset.Page + 1, initialOffset.PageCount.Value + 1, page =>
            {
               pageMap.GetOrAdd(page, GetListings(query, new OrderedPage{ Page = page}));
            } );

            // Pages finish in any order, so sorting by page key restores the service's order
            // before flattening; the query is deferred, but all HTTP calls have already completed.
            var instances = pageMap
                .OrderBy( kvp => kvp.Key )
                .Select( kvp => kvp.Value )
                .SelectMany( ip => ip );
            
            return instances;
        }
        
        private IEnumerable<Instance> GetListings( string query, OrderedOffset orderedOffset )
        {
            var client = new RestClient( _hubServiceUrl );
            var request = new RestRequest( "Directory" );

            // With no sort set, the first entry of the inherited _orderers is applied, so the "s"
            // parameter below is filled from it.
            if ( orderedOffset.OrderPropertyExpression == null )
            {
                var orderer = _orderers.First();
                orderedOffset.SetOrder( orderer.Column, orderer.IsAscending );
            }
            
            if ( !string.IsNullOrEmpty( query ) )
            {
                request.AddParameter( "q", query );
            }
            if ( !string.IsNullOrEmpty( orderedOffset.OrderPropertyText ) )
            {
                request.AddParameter( "s", orderedOffset.OrderPropertyText );
            }
            // The "a" flag is sent only for descending order, and then always with the value
            // false.
            if ( !orderedOffset.IsAscending )
            {
                request.AddParameter( "a", orderedOffset.IsAscending );
            }
            request.AddParameter( "o", orderedOffset.Offset );
            if (orderedOffset is OrderedPage page)
            {
                request.AddParameter( "p", page.Page );
            }

            // Every failure, including the non-OK status thrown inside this block, is rewrapped
            // with a "Directory listing failed" prefix and kept as the inner exception.
            try
            {
                var response = client.Execute<DirectoryListingSet>( request );
                var listingSet = response.Data;
                if ( response.StatusCode != HttpStatusCode.OK )
                {
                    throw new Exception( $"Directory listing service ({_hubServiceUrl}) failed: {response.StatusDescription}, {response.ErrorMessage}" );
                }

                // Copies the paging state reported by the service back into the caller's object;
                // the unpaged GetListings depends on the PageCount set here.
                orderedOffset.Offset = listingSet.Offset;
                if (orderedOffset is OrderedPage orderedPage)
                {
                    orderedPage.Page = listingSet.Page;
                }
                orderedOffset.ItemCount = listingSet.ItemCount;
                orderedOffset.PageCount = listingSet.PageCount;
                orderedOffset.PageItemCount = listingSet.PageItemCount;

                return listingSet.Listings.Select( l => ConvertToInstance( l ) ).ToList();
            }
            catch ( Exception ex )
            {
                throw new Exception( $"Directory listing failed: {ex.Message}", ex );
            }
        }

        private Instance GetListing( string instanceId )
        {
            var client = new RestClient( _hubServiceUrl );
            var request = new RestRequest( "Directory/{instanceId}" );
            request.AddUrlSegment( "instanceId", instanceId );

            try
            {
                var response = client.Execute<DirectoryListingDto>( request );
                var listing = response.Data;
                if ( response.StatusCode != HttpStatusCode.OK )
                {
                    throw new Exception( $"Directory listing service ({_hubServiceUrl}) failed: {response.StatusDescription}, {response.ErrorMessage}" );
                }

                return ConvertToInstance( listing );
            }
            catch ( Exception ex )
            {
                throw new Exception( "Directory listing failed: " + ex.Message, ex );
            }
        }

        /// <summary>
        /// Id is derived from the hash of the InstanceId string, so listings with equal InstanceId
        /// values get the same Id.
        /// </summary>
        private static Instance ConvertToInstance( DirectoryListingDto listing )
        {
            return new Instance
            {
                Id = listing.InstanceId.GetHashCode(),
                InstanceId = listing.InstanceId,
                Name = listing.InstanceName,
                Version = listing.Version,
                ContactName = listing.ContactName,
                ContactEmail = listing.ContactEmail,
                ContactPhone = listing.ContactPhone,
                OrganizationName = listing.OrganizationName,
                OrganizationCity = listing.OrganizationCity,
                OrganizationStateOrProvince = listing.OrganizationStateOrProvince
            };
        }
    }
}
