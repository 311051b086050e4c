/*
 * Serves asset records over MVC: create, edit, clone, bulk edit and delete, image upload and
 * download, CSV/KML/XML export, JSON lookups for editor forms, and an advanced search that can
 * span several instances and orgs. SearchAdvanced reads "instance-org" ids and comma-joined page
 * offsets from the query string. It hashes the search to tell whether the request continues the
 * same search, and builds one query per instance with its own offset. It then redirects, exports,
 * or runs the search and stores the next offsets for the view. The posting actions share one
 * pattern: validate, call the service, and redirect on success; otherwise they add errors to
 * ModelState and redisplay, rethrowing UnauthorizedException unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Iris.Core.Model;
using Iris.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Miroro.Common.Core.Utility;
using Miroro.Common.Mvc.Controllers;
using Miroro.Common.Mvc.Template;
using Miroro.Common.Mvc.Utility;
using Belrelin.Core.Model;

namespace Iris.Mvc.Controllers
{
	/// <summary>
	/// Applied at class level, so every action in this controller and its subclasses requires an
	/// authenticated user.
	/// </summary>
	[Authorize]
	public abstract class AssetController<TAsset, TDef, TQuery, THeader, TBulkTemplate> : ModelEntityController<TAsset> 
		where TAsset : Asset, new()
		where TDef : Definition, new()
		where TQuery : AssetQuery 
		where THeader : InstanceAssetHeader
		where TBulkTemplate : AssetBulkUpdateTemplate, new()
	{
		private const int LocalInstanceId = 1;

		protected readonly IAssetService<TAsset, TDef> _assetService;
		protected readonly IFileUploadUtility _fileUpload;

		public AssetController(IAssetService<TAsset, TDef> assetService, IFileUploadUtility fileUpload) : base(assetService)
		{
			this._assetService = assetService;
			this._fileUpload = fileUpload;

			// Runs in the constructor so the names are in the base class's persisted query-string
			// set before any action executes.
			AddPersistingQueryStringFields();
		}

		public ActionResult SearchAdvanced(TQuery query, 
			[Bind(Prefix="s")] string orderPropertyText = "AssetName", 
			[Bind(Prefix="a")] bool isAscending = true,
			[Bind(Prefix="p")] int page = 1, 
			[Bind(Prefix="oi")] IEnumerable<string> instanceOrgIds = null,
			[Bind(Prefix="po")] IList<string> pageOffsets = null,
			[Bind(Prefix="h")] int previousQueryHash = 0,
			[Bind(Prefix="ba")] string action = null)
		{
			// Org ids bound from the request are dropped; the org filter comes only from
			// instanceOrgIds, which each per-instance copy receives in BuildInstanceQueries.
			if (query.OrgIds != null && query.OrgIds.Count > 0) {
				query.OrgIds.Clear();
			}

			// With no usable selection this falls back to the local instance and the current org,
			// so the map built below is never empty.
			instanceOrgIds = GetInstanceOrgIds( instanceOrgIds );
			// Keeps only the offsets of pages before the requested one, so the later append of the
			// next offsets lines up with the page number.
			pageOffsets = GetPageOffsets( pageOffsets, page );
			var orderedPage = new OrderedPage(typeof(THeader), orderPropertyText, isAscending, page);

			// The hash covers the query, the sorted instance-org ids, the sort property and the
			// direction, but not the page number. Paging through one search therefore keeps the
			// same hash, while any filter or sort change alters it.
			var currentQueryHash = GetQueryHash( query, instanceOrgIds, orderedPage );
			// The previous hash arrives in the "h" field, which the view receives as
			// ViewBag.QueryHash. Stored offsets are reused only on a match; otherwise every
			// instance restarts at offset 0.
			var isSameQuery = currentQueryHash == previousQueryHash;

			var instanceOrgIdMap = GetInstanceOrgIdMap( instanceOrgIds );
			var instanceOffsetMap = GetInstanceOffsetMap( pageOffsets, orderedPage.Page, isSameQuery );

			// True only when the selection covers instance 1 alone, so instanceQueries then holds
			// exactly one entry and First() below is that instance's query.
			var isOnlyLocalInstance = instanceOrgIdMap.Count == 1 && instanceOrgIdMap.ContainsKey( LocalInstanceId );
			// Further requires every selected org on the local instance to be the current org.
			// Bulk edit and delete demand this, while exports need only the local-instance check.
			var isOnlyCurrentOrg = isOnlyLocalInstance && !instanceOrgIdMap[LocalInstanceId].Any( IsOtherOrg );

			// Each instance gets its own copy of the query, with that instance's org ids and
			// paging offset.
			var instanceQueries = BuildInstanceQueries(query, instanceOrgIdMap, instanceOffsetMap, orderedPage);

			// A null or unknown action, or a failed condition, breaks out of the switch and falls
			// through to an ordinary search.
			switch( action ) {
				case "export-csv":
					if (isOnlyLocalInstance) {
						return ExportCsvSearch(query: null, advancedQuery: (TQuery) instanceQueries.First().Query);
					}
					break;
				case "export-kml":
					if (isOnlyLocalInstance) {
						return ExportKmlSearch(query: null, advancedQuery: (TQuery) instanceQueries.First().Query);
					}
					break;
				case "export-xml":
					if (isOnlyLocalInstance) {
						return ExportXmlSearch(query: null, advancedQuery: (TQuery) instanceQueries.First().Query);
					}
					break;
				case "edit-bulk":
					if (isOnlyCurrentOrg) {
						// Redirects with the query's fields as route values, plus "ra" and "p"
						// from GetQueryRouteValues, so EditBulk can rebuild the selection from
						// advancedQuery.
						return RedirectToAction("EditBulk", GetQueryRouteValues( (TQuery) instanceQueries.First().Query ));
					}
					break;
				case "delete-bulk":
					if (isOnlyCurrentOrg) {
						return RedirectToAction("DeleteBulk", GetQueryRouteValues( (TQuery) instanceQueries.First().Query ));
					}
					break;
			}

			// All instance queries go to the service together; its reported errors become
			// model-level messages instead of failing the request.
			var results = _assetService.Search(instanceQueries, orderedPage);

			foreach (var error in results.Errors) {
				ModelState.AddModelError( string.Empty, error );
			}

			// Must run after the search, because it appends the next per-instance offsets from
			// results to pageOffsets for the following page link.
			InitAdvancedSearchTemplateData(query, instanceOrgIds, pageOffsets, currentQueryHash, isOnlyLocalInstance, isOnlyCurrentOrg, results);
			SetViewData( DataKey.OrderedPage, results.OrderedPage );

			return View("Asset/SearchAdvanced", results.Results);
		}

		public ActionResult ViewExternal(int instanceId, int assetId)
		{
			// The external asset is shown with the regular View template, with IsExternal set so
			// the view can tell it apart.
			var model = (TAsset) _assetService.GetExternal(instanceId, assetId);

			InitDisplayTemplateData(model);
			ViewBag.IsExternal = true;

			return View("View", model);
		}

		[NonAction]
		public override ActionResult Create() {
			// NonAction keeps this override out of routing; it forwards to the overload with no
			// definition or type, so routing only ever reaches the overload.
			return Create( (int?) null, (int?) null );
		}

		public ActionResult Create(int? definitionId = null, int? typeId = null) {
			// The default model is prefilled from the definition and type when they are given.
			var model = _assetService.GetDefault( definitionId, typeId );

			InitEditorTemplateData( model );

			return View( model );
		}

		[NonAction]
		public override ActionResult Create(TAsset model, string action) {
			// Kept out of routing; base-class callers get the non-unified path with no uploaded
			// files.
			return Create( model, action, false );
		}

		[HttpPost]
		[ValidateAntiForgeryToken]
		public ActionResult Create([Bind(Prefix = "")] TAsset model, string action, bool isUnified = false, HttpPostedFileBase imageUpload = null, ICollection<HttpPostedFileBase> fileUploads = null, FormCollection collection = null) {
			try {
				// Hook that subclasses override to adjust ModelState before IsValid is read; the
				// default does nothing.
				PreProcessValidation(model, isUnified);

				if (ModelState.IsValid) {
					if (isUnified) {
						// The uploads are attached to the model before AddUnified, so the asset
						// and its files are saved in one service call.
						AddFiles(model, imageUpload, fileUploads);
						model = _assetService.AddUnified(model);
					} else {
						model = _assetService.Add(model);
					}
					// "save" reopens the editor on the new id, which only exists after Add; any
					// other value, including null, returns to the index.
					switch (action) {
						case "save":
							return RedirectToAction("Edit", new { id = model.Id });
						case "save-close":
						default:
							return ReturnToIndex();
					}
				}

				// Reached only when ModelState was invalid, because both valid paths return above.
				ModelState.AddModelError(string.Empty, "Validation failed");
			}
			catch (UnauthorizedException) {
				// UnauthorizedException propagates to the caller; every other exception is shown
				// as a model error and the form is redisplayed.
				throw;
			}
			catch (Exception err) {
				ModelState.AddModelError(string.Empty, err.Message);
			}

			// The editor lists are reloaded because ViewBag does not carry over from the GET
			// request that first rendered the form.
			InitEditorTemplateData( model );

			return View(model);
		}

		[NonAction]
		public override ActionResult Edit(TAsset model, string action) {
			return Edit( model, action, false );
		}

		[HttpPost]
		[ValidateAntiForgeryToken]
		public ActionResult Edit([Bind(Prefix="")] TAsset model, string action, bool isUnified = false, HttpPostedFileBase imageUpload = null, ICollection<HttpPostedFileBase> fileUploads = null) {
			try {
				PreProcessValidation(model, isUnified);

				if (ModelState.IsValid) {
					if (isUnified) {
						AddFiles(model, imageUpload, fileUploads);
						model = _assetService.UpdateUnified(model);
					} else {
						model = _assetService.Update(model);
					}
					switch (action) {
						case "save":
							// A unified save redirects to a fresh GET; a non-unified save renders
							// the base Edit action for the id within this same request.
							if (isUnified) {
								return RedirectToAction("Edit", new { id = model.Id });
							}
							return Edit(model.Id);
						case "save-close":
						default:
							return ReturnToIndex();
					}
				}
				ModelState.AddModelError(string.Empty, "Validation failed");
			}
			catch (UnauthorizedException) {
				throw;
			}
			catch (Exception err) {
				ModelState.AddModelError(string.Empty, err.Message);
			}

			InitEditorTemplateData( model );

			return View( model );
		}

		[NonAction]
		public override FileResult ExportCsvSearch(string query = null) {
			// Kept out of routing; it forwards with no advanced query, so only the text query is
			// used.
			return ExportCsvSearch( query, default(TQuery) );
		}

		public FileResult ExportCsvSearch([Bind(Prefix="q")] string query = null, TQuery advancedQuery = default(TQuery)) {
			IEnumerable<TAsset> models;
			// The text query wins whenever it is present; SearchAdvanced passes null here so that
			// advancedQuery is used instead.
			if (query != null) {
				models = _assetService.Search( query );
			} else {
				models = _assetService.Search( advancedQuery );
			}

			return ExportCsv( models, null );
		}

		public FileResult ExportKml(int id) {
			// A single asset goes through the same KML path as a search result, wrapped in a
			// one-element array.
			return ExportKml(new[] { _assetService.Get( id ) });
		}

		public FileResult ExportKmlSearch([Bind(Prefix="q")] string query = null, TQuery advancedQuery = default(TQuery)) {
			IEnumerable<TAsset> models;
			if (query != null) {
				models = _assetService.Search( query );
			} else {
				models = _assetService.Search( advancedQuery );
			}

			return ExportKml( models );
		}

		[NonAction]
		public override FileResult ExportXmlSearch(string query = null) {
			return ExportXmlSearch( query, default(TQuery) );
		}

		public FileResult ExportXmlSearch([Bind(Prefix="q")] string query = null, TQuery advancedQuery = default(TQuery)) {
			IEnumerable<TAsset> models;
			if (query != null) {
				models = _assetService.Search( query );
			} else {
				models = _assetService.Search( advancedQuery );
			}

			return ExportXml( models );
		}

		public ActionResult Clone(int id) {
			// The view receives the service's limit, which is also quoted in the error message
			// when the posted count is missing.
			ViewBag.MaxAssetCloneCount = _assetService.GetMaxCloneCount();
			return View("Asset/Clone", _assetService.Get( id ));
		}

		[HttpPost]
		[ValidateAntiForgeryToken]
		public ActionResult Clone(int id, int? count = null) {
			try {
				// A missing count skips cloning and triggers the "between 1 and max" message
				// below.
				if (ModelState.IsValid && count.HasValue) {
					var models = _assetService.Clone( id, count.Value );
					// A single clone opens its editor; several clones return to the index.
					if (count == 1) {
						return RedirectToAction("Edit", new { id = models.First().Id });
					}
					return ReturnToIndex();
				}

				if (!count.HasValue) {
					var max = _assetService.GetMaxCloneCount();
					ModelState.AddModelError(string.Empty, "Enter a number between 1 and " + max);
				} else {
					ModelState.AddModelError(string.Empty, "Validation failed");
				}
			}
			catch (UnauthorizedException) {
				throw;
			}
			catch (Exception err) {
				ModelState.AddModelError(string.Empty, err.Message);
			}

			// On failure this re-renders the GET view, which re-reads the asset and the clone
			// limit alongside the errors.
			return Clone(id);
		}

		public ActionResult EditBulk([Bind(Prefix = "id")] IEnumerable<int> ids, [Bind(Prefix = "q")] string query = null, TQuery advancedQuery = default(TQuery)) {
			IEnumerable<TAsset> models;
			// The selection comes from explicit ids first, then the text query, then the advanced
			// query fields sent by the SearchAdvanced redirect.
			if (ids != null) {
				models = _assetService.GetAll( ids );
			} else if (query != null) {
				models = _assetService.Search( query );
			} else {
				models = _assetService.Search( advancedQuery );
			}

			InitBulkUpdateTemplateData();

			return View( "Asset/EditBulk", models );
		}

		[HttpPost, ValidateAntiForgeryToken]
		public ActionResult EditBulk([Bind(Prefix = "id")] IEnumerable<int> ids, TBulkTemplate assetTemplate) {
			try {
				if (ModelState.IsValid) {
					if (ids != null) {
						// With no ids nothing is updated, but the user is still sent back to the
						// index.
						_assetService.UpdateBulk( ids, assetTemplate );
					}
					return ReturnToIndex();
				}

				ModelState.AddModelError(string.Empty, "Validation failed");
			}
			catch (UnauthorizedException) {
				throw;
			}
			catch (Exception err) {
				ModelState.AddModelError(string.Empty, err.Message);
			}

			// Redisplays the GET view with the same ids, keeping the errors in ModelState.
			return EditBulk( ids );
		}

		public ActionResult DeleteBulk([Bind(Prefix = "id")] IEnumerable<int> ids, [Bind(Prefix = "q")] string query = null, TQuery advancedQuery = default(TQuery)) {
			IEnumerable<TAsset> models;
			if (ids != null) {
				models = _assetService.GetAll( ids );
			} else if (query != null) {
				models = _assetService.Search( query );
			} else {
				models = _assetService.Search( advancedQuery );
			}

			return View( "Asset/DeleteBulk", models );
		}

		[HttpPost, ValidateAntiForgeryToken]
		public ActionResult DeleteBulk([Bind(Prefix = "id")] IEnumerable<int> ids) {
			try {
				if (ModelState.IsValid) {
					if (ids != null) {
						// As with bulk update, null ids delete nothing and still return to the
						// index.
						_assetService.RemoveBulk(ids);
					}
					return ReturnToIndex();
				}
				ModelState.AddModelError(string.Empty, "Validation failed");
			}
			catch (UnauthorizedException) {
				throw;
			}
			catch (Exception err) {
				ModelState.AddModelError(string.Empty, err.Message);
			}

			return DeleteBulk( ids, null );
		}

		public ViewResult AddImage(int id) {
			return View("Asset/AddImage", _assetService.Get( id ));
		}

		[HttpPost]
		[ValidateAntiForgeryToken]
		public ActionResult AddImage(int id, HttpPostedFileBase fileUpload) {
			try {
				// A missing file raises "Upload failed", which the general catch below turns into
				// a model error like any other failure.
				if (ModelState.IsValid && fileUpload != null) {
					// The upload is first saved as a temporary file; the service then attaches
					// that file to the asset.
					var uploadedFile = _fileUpload.SaveTempFile( fileUpload );
					_assetService.AddImage( id, uploadedFile );

					return RedirectToAction("Edit", new { id = id });
				}
				throw new Exception( "Upload failed" );
			}
			catch (UnauthorizedException) {
				throw;
			}
			catch (Exception err) {
				ModelState.AddModelError(string.Empty, err.Message);
			}

			return AddImage( id );
		}

		public FilePathResult GetImage(int id) {
			var image = _assetService.GetImage( id );
			var file = File( image.File.Path, image.File.MimeType.Name, image.File.Name );
			// Clearing the download name means no attachment disposition is sent, so browsers
			// display the image inline rather than downloading it.
			file.FileDownloadName = null;

			return file;
		}

		public FilePathResult GetThumbnail(int id) {
			var image = _assetService.GetImage( id );
			// Unlike GetImage, the download name is kept here.
			return File( image.Thumbnail.File.Path, image.Thumbnail.File.MimeType.Name, image.Thumbnail.File.Name );
		}

		public ViewResult RemoveImage(int id) {
			return View( "Asset/RemoveImage", _assetService.Get( id ) );
		}

		[HttpPost]
		[ValidateAntiForgeryToken]
		public ActionResult RemoveImage(int id, FormCollection collection) {
			try {
				if (ModelState.IsValid) {
					_assetService.RemoveImage( id );

					return RedirectToAction("Edit", new { id = id });
				}
				ModelState.AddModelError(string.Empty, "Validation failed");
			}
			catch (UnauthorizedException) {
				throw;
			}
			catch (Exception err) {
				ModelState.AddModelError(string.Empty, err.Message);
			}

			return RemoveImage( id );
		}

		public JsonResult GetJsonDefinition(int id) {
			var def = _assetService.Definition.Get( id );
			var obj = GetJsonDefinition( def );

			// AllowGet is needed because MVC's Json result refuses GET requests by default, and
			// these lookups are fetched with GET.
			return Json( obj, JsonRequestBehavior.AllowGet );
		}

		public JsonResult GetJsonDefinitionTypes(int id) {
			return Json( GetModelCopies( _assetService.Definition.GetTypes( id ) ), JsonRequestBehavior.AllowGet );
		}

		public JsonResult GetJsonLocation(int id) {
			return Json( _assetService.Location.Get( id ).Copy( false, true ), JsonRequestBehavior.AllowGet );
		}

		public JsonResult GetJsonContact(int id) {
			var contact = _assetService.Contact.Contact.Get( id );
			// The anonymous projection limits the serialized contact to these fields, and phones
			// to their contact id, type id and number.
			var obj = new {
				contact.Id,
				contact.OrgId,
				contact.Name,
				contact.Title,
				contact.Affiliation,
				contact.Email,
				contact.Notes,
				Phones = new List<object>( contact.Phones.Count )
			};
			// The list is pre-sized to the phone count before the projected phones are added.
			obj.Phones.AddRange( contact.Phones.Select( m => new { m.ContactId, m.TypeId, m.Phone } ) );

			return Json( obj, JsonRequestBehavior.AllowGet );
		}

		public JsonResult GetJsonContract(int id) {
			return Json( _assetService.Contract.Get( id ).Copy( false, true ), JsonRequestBehavior.AllowGet );
		}

		public JsonResult GetJsonCustomAttribute(int id) {
			return Json( _assetService.CustomAttribute.Get( id ).Copy( false, true ), JsonRequestBehavior.AllowGet );
		}

		public JsonResult GetJsonCustomAttributeValues(int id) {
			// The explicit type arguments pick the child-entity overload of GetModelCopies.
			return Json( GetModelCopies<CustomAttributeValue, CustomAttribute>( _assetService.CustomAttribute.Value.GetAll( id ) ), JsonRequestBehavior.AllowGet );
		}

		protected override void InitDisplayTemplateData(TAsset model) {
			base.InitDisplayTemplateData(model);
			// Deficiencies are listed only for assets that are not mutual-aid ready.
			if (!model.IsMutualAidReady) {
				ViewBag.MutualAidDeficiencies = model.GetMutualAidDeficiencies();
			}
		}

		protected override void InitEditorTemplateData(TAsset model) {
			base.InitEditorTemplateData(model);
			if (!model.IsMutualAidReady) {
				ViewBag.MutualAidDeficiencies = model.GetMutualAidDeficiencies();
			}
			ViewBag.AssetTemplate = _assetService.GetDefault( true );
			ViewBag.Statuses = _assetService.GetStatuses();
			ViewBag.Definitions = _assetService.Definition.GetAll( true );
			ViewBag.Locations = _assetService.Location.GetAll();
			// With JavaScript the editor gets contacts, custom attributes and contracts for
			// client-side editing; without it, only the full list of definition types is supplied.
			if (IsJavaScriptEnabled) {
				ViewBag.ContactTypes = _assetService.Contact.GetTypes();
				ViewBag.PhoneTypes = _assetService.Contact.Contact.GetPhoneTypes();
				ViewBag.Contacts = _assetService.Contact.Contact.GetAll();
				ViewBag.CustomAttributes = _assetService.CustomAttribute.GetAll();
				ViewBag.CanAddCustomAttributeValues = _assetService.CustomAttribute.Value.IsAuthorizedToAdd();
				ViewBag.Contracts = _assetService.Contract.GetAll();
			} else {
				ViewBag.DefinitionTypes = _assetService.Definition.GetTypes();
			}
		}

		protected virtual void InitAdvancedSearchTemplateData(TQuery query, IEnumerable<string> instanceOrgIds, IList<string> pageOffsets, int currentQueryHash, bool isOnlyLocalInstance, bool isOnlyCurrentOrg, InstanceAssetQueryResults results) {
			ViewBag.Query = query;
			ViewBag.InstanceOrgs = _assetService.GetInstanceOrgs();
			ViewBag.SelectedInstanceOrgs = instanceOrgIds;
			ViewBag.IsOnlyLocalInstance = isOnlyLocalInstance;
			ViewBag.IsOnlyCurrentOrg = isOnlyCurrentOrg;
			ViewBag.QueryHash = currentQueryHash;
			ViewBag.Statuses = _assetService.GetStatuses();
			ViewBag.Categories = _assetService.Definition.GetCategories();
			ViewBag.MissionAreas = _assetService.Definition.GetMissionAreas();
			ViewBag.CoreCapabilities = _assetService.Definition.GetCoreCapabilities();
			ViewBag.DefinitionTypes = _assetService.Definition.GetTypes();
			// Returns pageOffsets with this page's next offsets appended, so the view can carry
			// the whole chain forward.
			ViewBag.PageOffsets = UpdatePageOffsets( pageOffsets, results.InstanceNextOffsetMap );
		}

		protected virtual void InitBulkUpdateTemplateData() {
			// A new empty template is created on each display, so no values from earlier requests
			// carry over.
			ViewBag.BulkUpdateTemplate = new TBulkTemplate();
			ViewBag.Statuses = _assetService.GetStatuses();
			ViewBag.Locations = _assetService.Location.GetAll();
		}

		protected IEnumerable<TModel> GetModelCopies<TModel>(IEnumerable<TModel> models) where TModel : ModelEntity {
			// The copies are produced lazily, when the JSON result is serialized, not when this
			// method is called.
			foreach (var m in models) {
				yield return (TModel) m.Copy( true, true );
			}
		}

		protected IEnumerable<TChild> GetModelCopies<TChild, TParent>(IEnumerable<TChild> models) where TParent : ModelBase, IModelEntity where TChild : ModelChildEntity<TParent> {
			foreach (var m in models) {
				yield return (TChild) m.Copy( true, true );
			}
		}

		protected virtual object GetJsonDefinition(TDef def) {
			// The property names are camelCase, and Tier is sent as its enum name text.
			return new {
				tierDescription = def.Tier.ToString(),
				femaId = def.FemaId,
				categoryName = def.CategoryName,
				coreCapabilityPrimaryName = def.CoreCapabilityPrimaryName,
				coreCapabilitySecondaryName = def.CoreCapabilitySecondaryName
			};
		}

		protected void ClearValidationError(string key) {
			// Only the errors for one key are cleared, and a key that is absent is ignored;
			// clearing lets that field pass the IsValid check.
			if (ModelState.ContainsKey( key ) && ModelState[key].Errors.Count > 0) {
				ModelState[key].Errors.Clear();
			}
		}

		protected virtual void PreProcessValidation(TAsset model, bool isUnified) {}

		protected virtual void AddFiles(TAsset model, HttpPostedFileBase imageUpload, ICollection<HttpPostedFileBase> fileUploads) {
			// The image and each extra file are saved as temporary files first, then attached to
			// the model in memory before the unified add or update.
			if (imageUpload != null) {
				var uploadedFile = _fileUpload.SaveTempFile( imageUpload );
				_assetService.AddImage( model, uploadedFile );
			}
			if (fileUploads != null) {
				foreach (var fileIn in fileUploads) {
					var uploadedFile = _fileUpload.SaveTempFile( fileIn );
					_assetService.AddFile( model, uploadedFile );
				}
			}
		}
		
		private void AddPersistingQueryStringFields() {
			// Every property name of TQuery is added, plus the "oi", "h" and "po" fields
			// SearchAdvanced uses for instances, the query hash and page offsets.
			foreach (var name in typeof(TQuery).GetProperties().Select( p => p.Name ).Concat( new[] { "oi", "h", "po" } )) {
				_persistQueryStringSet.Add( name );
			}
			// Adds "v0" through "v9".
			for (var i = 0; i < 10; ++i) {
				_persistQueryStringSet.Add( "v" + i );
			}
		}

		private FileResult ExportKml(IEnumerable<TAsset> models) {
			var exporter = new AssetKmlExporter<TAsset>();
			// Each asset is rendered through the "_KmlPartial" view; for a type named Vehicle the
			// download is named "vehicle-export.kml".
			var outputUri = exporter.Export( models, r => PartialViewRenderer.RenderPartialView(this, r, "_KmlPartial") );
			return File( outputUri, "text/xml", typeof( TAsset ).Name.ToLower() + "-export.kml" );
		}

		private IEnumerable<string> GetInstanceOrgIds(IEnumerable<string> instanceOrgIds) {
			// A single comma-joined value is split, so ["1-5,2-7"] becomes ["1-5","2-7"]. A single
			// empty value counts as none and falls back to, for example, "1-42" when the current
			// org id is 42.
			var instanceOrgCount = instanceOrgIds == null ? 0 : instanceOrgIds.Count();
			if (instanceOrgCount == 1) {
				var tmp = instanceOrgIds.First();
				if (!string.IsNullOrEmpty( tmp )) {
					if (tmp.IndexOf( ',' ) >= 0) {
						instanceOrgIds = tmp.Split( ',' );
					}
				} else {
					instanceOrgCount = 0;
				}
			}

			if (instanceOrgCount == 0) {
				instanceOrgIds = new[] { LocalInstanceId + "-" + _assetService.GetCurrentOrg().Id };
			}

			return instanceOrgIds;
		}

		private IList<string> GetPageOffsets(IList<string> pageOffsets, int page) {
			// Uses the same comma handling as instance ids; a null list or a single empty value
			// yields an empty list.
			if (pageOffsets != null) {
				if (pageOffsets.Count() == 1) {
					var tmp = pageOffsets.First();
					if (!string.IsNullOrEmpty( tmp )) {
						if (tmp.IndexOf( ',' ) >= 0) {
							pageOffsets = tmp.Split( ',' );
						}
					}
					else {
						return new List<string>();
					}
				}
			} else {
				return new List<string>();
			}
			// For page 3 with ["a","b","c"] this keeps ["a","b"]; page 1 keeps nothing.
			return pageOffsets.Take( page-1 ).ToList();
		}

		private static int GetQueryHash(TQuery query, IEnumerable<string> instanceOrgIds, OrderedPage orderedPage) {
			var hash = query.GetHashCode();
			if (instanceOrgIds != null && instanceOrgIds.Any()) {
				// The ids are sorted before joining, so choosing the same instances and orgs in a
				// different order gives the same hash.
				hash = hash * 23 + string.Join( ";", instanceOrgIds.OrderBy( io => io ) ).GetHashCode();
			}
			if (!string.IsNullOrEmpty(orderedPage.OrderPropertyText)) {
				hash = hash * 23 + orderedPage.OrderPropertyText.GetHashCode();
			}
			hash = hash * 23 + orderedPage.IsAscending.GetHashCode();
			return hash;
		}

		private static Dictionary<int, IList<int>> GetInstanceOrgIdMap(IEnumerable<string> instanceOrgIds) {
			if (instanceOrgIds != null) {
				// For example, "1-5", "1-6" and "2-3" become {1: [5, 6], 2: [3]}; an entry without
				// a dash or with a non-numeric part throws.
				return instanceOrgIds
						.Select( ioi => new { ioi, split = ioi.Split( '-' ) } )
						.GroupBy( b => int.Parse( b.split[0] ), b => int.Parse( b.split[1] ) )
						.Select( g => new { InstanceId = g.Key, OrgIds = (IList<int>) g.ToList() } )
						.ToDictionary( g => g.InstanceId, g => g.OrgIds );
			}

			return new Dictionary<int, IList<int>>();
		}

		private static Dictionary<int, int> GetInstanceOffsetMap(IList<string> pageOffsets, int page, bool isSameQuery) {
			var instanceOffsetMap = new Dictionary<int, int>();
			if (isSameQuery) {
				// pageOffsets[k] holds where page k+2 starts, so page 3 reads pageOffsets[1]. An
				// entry like "1.20-2.15" yields {1: 20, 2: 15}.
				var i = page - 2; // We need to adjust for the previous page (according to the previous query hash)
				// An out-of-range index leaves the map empty, so every instance starts at offset
				// 0.
				var prevPageOffset = i >= 0 && i < pageOffsets.Count ? pageOffsets[i] : string.Empty;
				if (!string.IsNullOrEmpty( prevPageOffset )) {
					var instancePageOffsets = prevPageOffset.Split( '-' );
					foreach (var instancePageOffset in instancePageOffsets) {
						var split = instancePageOffset.Split( '.' );
						instanceOffsetMap.Add( int.Parse( split[0] ), int.Parse( split[1] ) );
					}
				}
			}

			return instanceOffsetMap;
		}

		private List<InstanceAssetQueryOffset> BuildInstanceQueries(TQuery query, Dictionary<int, IList<int>> instanceOrgIdMap, IDictionary<int, int> instanceOffsetMap, OrderedPage orderedPage) {
			var instanceQueries = new List<InstanceAssetQueryOffset>();
			foreach (var e in instanceOrgIdMap) {
				var instanceId = e.Key;
				var orgIds = e.Value;
				// Each instance gets its own copy, so setting OrgIds below does not change the
				// original query or the other instances' queries.
				var instanceQuery = (TQuery) query.Copy();
				// An instance missing from the offset map starts at 0.
				var orderedOffset = instanceOffsetMap.ContainsKey( instanceId ) ? instanceOffsetMap[instanceId] : 0;
				var orderedInstanceOffset = new OrderedOffset( orderedPage, orderedOffset );
				instanceQuery.OrgIds = orgIds;

				instanceQueries.Add( new InstanceAssetQueryOffset( instanceId, instanceQuery, orderedInstanceOffset ) );
			}

			return instanceQueries;
		}

		private IList<string> UpdatePageOffsets(IList<string> pageOffsets, IDictionary<int, int> nextOffsetMap) {
			// For example, {1: 40, 2: 30} becomes "1.40-2.30", the format GetInstanceOffsetMap
			// reads back; an empty map appends nothing.
			var nextInstancePageOffset = string.Join( "-", nextOffsetMap.Select( kvp => kvp.Key + "." + kvp.Value ) );
			if (!string.IsNullOrEmpty( nextInstancePageOffset )) {
				pageOffsets.Add( nextInstancePageOffset );
			}
			return pageOffsets;
		}

		private RouteValueDictionary GetQueryRouteValues(TQuery query) {
			var d = query.ToDictionary();
			d["ra"] = "SearchAdvanced";
			// "p" is taken from the "cp" query-string value, and "ra" names SearchAdvanced as the
			// action to return to.
			d["p"] = Request.QueryString["cp"];

			return new RouteValueDictionary( d );
		}

		private bool IsOtherOrg( int orgId ) { return orgId != _assetService.GetCurrentOrg().Id; }
	}
}
