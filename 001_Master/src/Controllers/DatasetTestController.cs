using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Domain.DTO;
using Domain.DTO.DialogueModels;
using Domain.Implementation;
using Domain.Implementation.Master.Implementation;
using Master.Models;

namespace Master.Controllers
{
    public class DatasetTestController : Controller
    {
        /// <summary>
        /// Static, so one algorithm instance is shared by every request and user; a new test
        /// replaces the one GetProgress reports on.
        /// </summary>
        private static ICcbrAlgorithm _method;

        // GET: DatasetTest
        public ActionResult Index()
        {
            var viewModel = new DatasetViewModel();

            var dataSets = DatasetRepository.GetAll();

            viewModel.DataSets = dataSets;
            // Lists every enum member so the view can offer each algorithm and function as a
            // choice.
            viewModel.Algorithms = (CcbrAlgorithms[]) Enum.GetValues(typeof(CcbrAlgorithms));
            viewModel.SimilartyFunctions = (SimilartyFunctions[])Enum.GetValues(typeof(SimilartyFunctions));
            viewModel.AttributeSelectionFunctions = (AttributeSelectionFunctions[])Enum.GetValues(typeof(AttributeSelectionFunctions));
            viewModel.ThresholdFunctions = (ThresholdFunctions[])Enum.GetValues(typeof(ThresholdFunctions));
            viewModel.InferenceMethods = (InferenceMethods[])Enum.GetValues(typeof(InferenceMethods));

			return View(viewModel);
        }
		/// <summary>
		/// Start the leave one out test for a the specified dataset id with the properties set for it
		/// </summary>
		/// <param name="datasetId">The database dataset id</param>
		/// <param name="algorithm">The selected algorithm (0 = NaCoDAE, 1 = INNk)</param>
		/// <param name="thresholdFunc">The ThresholdFunctions enum for NaCoDAE</param>
		/// <param name="simFunc">The SimilarityFunctions enum for all</param>
		/// <param name="attrSelectFunc">The AttributeSelectionFunctions enum for all</param>
		/// <param name="k">The amount of nearest neighbours INNk should get</param>
		/// <param name="localOrGlobal">INNk should find the nearest neighbours "local", "global" or "model"</param>
		/// <param name="retrievalSetSize">The retrieval set that NaCoDAE should take</param>
		/// <param name="thresholdValue">The minimum confidence value NaCoDAE should search possible solutions in</param>
		public ActionResult StartDataSet(int datasetId, int algorithm = 0, int thresholdFunc = 0, int simFunc = 0, int attrSelectFunc = 0, int k = 0, string localOrGlobal = "", int retrievalSetSize = 5, double thresholdValue = 0.4, int inferenceMethod = 0)
		{
			var dataSet = DatasetRepository.GetById(datasetId);
			// DataBased inference reads the rules mined from the stored cases; this stores those
			// not stored yet, before the algorithm below reads them.
			if (inferenceMethod == (int) InferenceMethods.DataBased)
				new NaCoDAE(dataSet).RunAttributeCombiner();
			// 0 selects NaCoDAE, 1 selects INNk; any other number falls back to NaCoDAE with fixed
			// settings and ignores the posted ones.
			ICcbrAlgorithm method;
			switch (algorithm)
			{
				case (int) CcbrAlgorithms.NaCoDAE:
					method = new NaCoDAE(dataSet, retrievalSetSize, thresholdValue, thresholdFunc, simFunc, attrSelectFunc, inferenceMethod);
					break;
				case (int) CcbrAlgorithms.iNNk:
					// INNk ignores retrievalSetSize, thresholdValue and thresholdFunc.
					method = new INNk(dataSet, k, localOrGlobal, simFunc, attrSelectFunc, inferenceMethod);
					break;
				default:
					method = new NaCoDAE(dataSet, 5, 0.4, (int) ThresholdFunctions.ScoreThresholdExceeded,
						(int) SimilartyFunctions.NaCoDAE, (int) AttributeSelectionFunctions.OccuranceFrequency, (int) InferenceMethods.None);
					break;
			}


			// The local runs this request's own test; the field only lets GetProgress report on
			// the latest one. Runs synchronously, so this request blocks until the whole test
			// completes while GetProgress is polled from other requests.
			_method = method;
			var resultViewModel = method.LeaveOneOutTest();
			return PartialView(resultViewModel);
		}

		public ActionResult GetProgress()
		{
			// Returns 0 when no test has been started since the application began.
			var progress = _method?.GetProgression() ?? 0d;
			// Json without AllowGet, so MVC refuses GET requests here; the client has to POST.
			return Json(progress);
		}
	}
}
