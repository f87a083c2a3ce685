/*
 * Runs application startup. It seeds the database with the data sets before MVC areas, filters,
 * routes and bundles are registered, so the seeding finishes before startup ends.
 */
using System;
using System.Linq;
using System.Web.Mvc;
using System.Web.Routing;
using Domain.Implementation;

namespace Master
{
	public class MvcApplication : System.Web.HttpApplication
	{
		protected void Application_Start()
		{
			// INIT STUFF
			ImportDataSets();
			AreaRegistration.RegisterAllAreas();
			FilterConfig.RegisterGlobalFilters(GlobalFilters.Filters);
			RouteConfig.RegisterRoutes(RouteTable.Routes);
			BundleConfig.RegisterBundles(System.Web.Optimization.BundleTable.Bundles);
		}

		/// <summary>
		/// Imports the data files of data sets 1-9 into each data set that has no cases yet, so
		/// later starts add nothing twice.
		/// </summary>
		public static void ImportDataSets()
		{
			// Order matters: the importer at index i is run only for data set id i + 1, e.g.
			// AddCmcDataSet at index 1 runs only when data set 2 has no cases.
			var importers = new Action[]
			{
				ImportDataSetRepository.AddAcuteInflammationsDataSet,
				ImportDataSetRepository.AddCmcDataSet,
				ImportDataSetRepository.AddDermatologyDataSet,
				ImportDataSetRepository.AddSPECTFDataSet,
				ImportDataSetRepository.AddSPECTDataSet,
				ImportDataSetRepository.AddSmokingDataSet,
				ImportDataSetRepository.AddHepatitisDataSet,
				ImportDataSetRepository.AddHeartDiseaseDataSet,
				ImportDataSetRepository.AddFertilityDataSet
			};
			// The context is used only to look for existing cases; the importers are called
			// without it.
			using (var context = new DomainDbContext())
			{
				for (var dataSetId = 1; dataSetId <= importers.Length; dataSetId++)
				{
					// A data set with even one case is skipped whole, so a partly imported set is
					// left as it is.
					if (!context.DataCases.Any(x => x.DataSet.Id == dataSetId))
					{
						importers[dataSetId - 1]();
					}
				}
			}
		}
	}
}
