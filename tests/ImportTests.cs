/*
 * Imports the sample data sets twice and checks that each landed once, with its case count, its
 * range of class ids, attributes stored in position order and the training flag. It then compares
 * the first stored case of each data set with the start of its sample file, or with the values the
 * import converts it to.
 */
using System.IO;
using System.Linq;
using Domain.Implementation;
using Master;
using Xunit;

namespace Tests
{
    public class ImportTests
    {
        private static string[] FirstLine(string file, char separator)
        {
            // For cmc.txt the compared line is the one after the first 825.
            return File.ReadLines(Path.Combine("Content", "Datasets", file)).Skip(file == "cmc.txt" ? 825 : 0).First().Split(separator);
        }

        private static string[] Values(int dataSetId)
        {
            return DataCaseRepository.GetAllForDataset(dataSetId, false).First().Attributes.Select(x => x.Value).ToArray();
        }

        [Fact]
        public void StartImportsEachSampleFileOnce()
        {
            TestDatabase.Create();
            MvcApplication.ImportDataSets();
            MvcApplication.ImportDataSets();

            // data set id, cases in its sample file, its first and last class id
            var expected = new[,] { { 1, 12, 1, 4 }, { 2, 9, 5, 7 }, { 3, 18, 8, 13 }, { 4, 8, 14, 15 }, { 5, 8, 16, 17 }, { 6, 10, 18, 20 }, { 7, 8, 21, 22 }, { 8, 11, 23, 27 }, { 9, 8, 28, 29 } };
            for (var i = 0; i < expected.GetLength(0); i++)
            {
                var dataSet = DatasetRepository.GetById(expected[i, 0]);
                var cases = DataCaseRepository.GetAllForDataset(dataSet.Id, false);
                Assert.Equal(expected[i, 1], cases.Count);
                Assert.All(cases, x => Assert.InRange(x.DataClass.Id, expected[i, 2], expected[i, 3]));
                Assert.All(cases, x => Assert.Equal(dataSet.AttributeTypes.OrderBy(a => a.Position).Select(a => a.Id), x.Attributes.Select(a => a.AttributeType.Id)));
                // Only data set 4 has every case marked as training.
                Assert.Equal(dataSet.Id == 4, cases.All(x => x.TrainingCase));
            }

            // Take and Skip cut each line down to its attribute values, such as the first 6
            // tab-separated fields for data set 1 and all but the first field for data sets 4 and
            // 5.
            Assert.Equal(FirstLine("diagnosis.txt", '\t').Take(6), Values(1));
            Assert.Equal(FirstLine("cmc.txt", ',').Take(9), Values(2));
            Assert.Equal(FirstLine("dermatology.txt", ',').Take(34), Values(3));
            Assert.Equal(FirstLine("SPECTF-train.txt", ',').Skip(1), Values(4));
            // Data set 5 stores each "1" as "true" and any other value as "false".
            Assert.Equal(FirstLine("SPECT-test.txt", ',').Skip(1).Select(x => x == "1" ? "true" : "false"), Values(5));
            // hepatitis: age rounded up to its decade, 1/2 codes as false/true, bands of values
            Assert.Equal(new[] { "60", "true", "true" }, Values(7).Take(3));
            Assert.Equal(new[] { "4.00", "250", "300", "3.0", "70", "false" }, Values(7).Skip(13));
            Assert.Equal(new[] { "41", "0", "Atypical angina", "147", "351", "true", "Showing probable or definite left ventricular hypertrophy", "108", "false", "0.0", "?", "?", "Normal" }, Values(8));
            Assert.Equal(new[] { "Summer", "31", "false", "true", "true", "No fevers", "Hardly ever or never", "Never", "3" }, Values(9));
        }
    }
}
