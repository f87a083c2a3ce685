/*
 * Loads text data files from the application's Content/Datasets folder and turns each usable line
 * into a DataCase with one DataAttribute per feature column, stored against a DataSet row that
 * already exists in the database. Each Add…DataSet method follows the same path: read every line,
 * load the target DataSet with its AttributeTypes and DataClasses, split each line into fields,
 * drop lines with the wrong field count, recode or bucket some values, pick the DataClass by a
 * fixed Id, queue the case and save once at the end. The methods share no state except the static
 * random generator, and none depends on another having run first. RandomizeStrings is a standalone
 * shuffle helper that none of the import methods call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Domain.DTO;

namespace Domain.Implementation
{
    /// <summary>
    /// Static, so every import is called directly on the class and each call opens and disposes its
    /// own DomainDbContext.
    /// </summary>
    public static class ImportDataSetRepository
    {
        /// <summary>
        /// Created once for the type and reused by every RandomizeStrings call, so calls in quick
        /// succession draw from one sequence instead of each making a fresh generator.
        /// </summary>
        static Random _random = new Random();

        /// <summary>
        /// Shuffles by giving every string a random integer key and sorting on that key; the input
        /// array is left as it was and a new array of the same length is returned.
        /// </summary>
        public static string[] RandomizeStrings(string[] arr)
        {
            // Keys are plain Next() values, so two strings can draw the same key; the LINQ sort is
            // stable and keeps such ties in their input order.
            var list = new List<KeyValuePair<int, string>>();

            foreach (string str in arr)
            {
                list.Add(new KeyValuePair<int, string>(_random.Next(), str));
            }

            // The query is deferred and runs only when the loop below enumerates it.
            var sorted = from item in list
                         orderby item.Key
                         select item;

            // An empty input gives an empty result, because neither loop runs.
            string[] result = new string[arr.Length];

            int index = 0;
            // index walks the result array in sorted order, e.g. keys {A:50, B:10, C:30} fill it
            // as B, C, A.
            foreach (KeyValuePair<int, string> pair in sorted)
            {
                result[index] = pair.Value;
                index++;
            }
            return result;
        }

        /// <summary>
        /// Reads the tab-separated diagnosis file and adds one case per 8-field line to DataSet 1,
        /// taking the class from the last two columns.
        /// </summary>
        public static void AddAcuteInflammationsDataSet()
        {
            //ucitavanje skupa podataka
            var basePath = AppDomain.CurrentDomain.BaseDirectory;
            // The path is relative to the application base directory, so the Content folder must
            // be deployed alongside the binaries; File.ReadAllLines throws if the file is absent,
            // before any database work starts.
            var filePath = Path.Combine(basePath, "Content/Datasets/diagnosis.txt");
            var lines = File.ReadAllLines(filePath);
            //ucitavanje svih atributa skupa podataka
            using (DomainDbContext context = new DomainDbContext())
            {
                // The attribute types and classes are loaded eagerly because every line below
                // searches dataset.AttributeTypes in memory by Position.
                var dataset = context.DataSets.Include(x => x.AttributeTypes).Include(x => x.DataClasses).FirstOrDefault(x => x.Id == 1);
                // If the DataSet row has not been seeded, the method quietly does nothing and
                // imports no lines.
                if (dataset == null)
                    return;
                //ucitavanje svakog primera
                foreach (var lineStr in lines)
                {
                    //ucitavanje trenutnog primera iz datoteke
                    string line = lineStr.Trim();
                    // Fields must be separated by single tabs; a double tab produces an empty
                    // field and a different count, and that line is skipped by the length check.
                    string[] vals = line.Split('\t');

                    //parsiranje podataka
                    int counter = 0;

                    //kreiranje novog response-a
                    DataCase response = new DataCase();
                    // Each case gets its own attribute list, which Entity Framework inserts
                    // together with the case when it is saved.
                    response.Attributes = new List<DataAttribute>();
                    response.DataSet = dataset;

                    // Any line that does not split into exactly 8 fields, including blank lines,
                    // is dropped without an error.
                    if (vals.Length == 8)
                    {
                        foreach (var valueStr in vals)
                        {
                            // Only the first six fields (counter 0 to 5) become attributes; fields
                            // 6 and 7 are read below only to choose the class.
                            if (counter == 6)
                                break;

                            string value = valueStr.Trim();
                            // The AttributeType is matched on the field's column index; if no type
                            // has that Position, the attribute is stored with a null type.
                            var type = dataset.AttributeTypes.FirstOrDefault(x => x.Position == counter);

                            response.Attributes.Add(new DataAttribute()
                            {
                                DataSet = dataset,
                                Value = value,
                                AttributeType = type
                            });

                            counter++;
                        }

                        // Four outcomes come from the two yes/no columns: both yes gives Id 1,
                        // only column 6 gives Id 3, only column 7 gives Id 2, and anything else
                        // (neither equal to the exact lowercase "yes") gives Id 4. Each branch
                        // runs a separate database query for its class.
                        if (vals[6] == "yes" && vals[7] == "yes")
                            response.DataClass = context.DataClasses.FirstOrDefault(x => x.Id == 1);//prvi oporavljen pacijent
                        else if (vals[6] == "yes")
                            response.DataClass = context.DataClasses.FirstOrDefault(x => x.Id == 3);//treci oporavljen pacijent
                        else if (vals[7] == "yes")
                            response.DataClass = context.DataClasses.FirstOrDefault(x => x.Id == 2);//drugi oporavljen pacijent
                        else
                            response.DataClass = context.DataClasses.FirstOrDefault(x => x.Id == 4);//odbijen atribut
                        // Cases are only queued here; nothing reaches the database until
                        // SaveChanges.
                        context.DataCases.Add(response);
                    }
                }
                // One SaveChanges writes all queued cases together, so an exception in any earlier
                // line means none of this file is stored.
                context.SaveChanges();

            }
        }

        /// <summary>
        /// Imports the comma-separated cmc file into DataSet 2, using the first nine fields as
        /// attributes and the tenth as the class code.
        /// </summary>
        public static void AddCmcDataSet()
        {
            //ucitavanje svih podataka iz skupa
            var basePath = AppDomain.CurrentDomain.BaseDirectory;
            var filePath = Path.Combine(basePath, "Content/Datasets/cmc.txt");
            var lines = File.ReadAllLines(filePath);
            //ucitavanje svih atributa skupa podataka
            using (DomainDbContext context = new DomainDbContext())
            {
                // DataSet 2 must already exist with its attribute types; otherwise the method
                // returns without reading a single line into the database.
                var dataset = context.DataSets.Include(x => x.AttributeTypes).Include(x => x.DataClasses).FirstOrDefault(x => x.Id == 2);
                if (dataset == null)
                    return;
                
                //brojac podataka zbog odbacivanja prvih redova u skupu
                int dataCounter = 1;
                //ucitavanje svakog primera
                foreach (var lineStr in lines)
                {
                    //ucitavanje trenutnog primera iz datoteke
                    string line = lineStr.Trim();
                    // Split on commas only, so no quoting is understood and a value containing a
                    // comma shifts every later field.
                    string[] vals = line.Split(',');

                    //parsiranje podataka
                    int counter = 0;

                    //kreiranje novog response-a
                    DataCase response = new DataCase();
                    response.Attributes = new List<DataAttribute>();
                    response.DataSet = dataset;

                    //odbaci prvih 825 redova u datoteci
                    if (dataCounter < 826)
                    {
                        // While skipping, the line's content and field count are never examined,
                        // and the DataCase built above is simply discarded.
                        dataCounter++;
                    }
                    else if (vals.Length == 10)
                    {
                        // After the skipped block, only 10-field lines are imported; others are
                        // passed over and do not move dataCounter.
                        foreach (var valueStr in vals)
                        {
                            // Fields 0 to 8 become attributes at Positions 0 to 8; field 9 is read
                            // below only as the class.
                            if (counter == 9)
                                break;

                            string value = valueStr.Trim();
                            // Position matches the column index directly; a missing AttributeType
                            // leaves the attribute's type null.
                            var type = dataset.AttributeTypes.FirstOrDefault(x => x.Position == counter);

                            response.Attributes.Add(new DataAttribute()
                            {
                                DataSet = dataset,
                                Value = value,
                                AttributeType = type
                            });

                            counter++;
                        }

                        // Class codes "1", "2" and "3" map to Ids 5, 6 and 7. Any other code
                        // leaves DataClass unassigned while the case is still added.
                        if (vals[9] == "1")
                            response.DataClass = context.DataClasses.FirstOrDefault(x => x.Id == 5);//prva klasa
                        else if (vals[9] == "2")
                            response.DataClass = context.DataClasses.FirstOrDefault(x => x.Id == 6);//druga klasa
                        else if (vals[9] == "3")
                            response.DataClass = context.DataClasses.FirstOrDefault(x => x.Id == 7);//treca klasa

                        // Incrementing here is harmless, since once past 825 the skip test can
                        // never be true again.
                        context.DataCases.Add(response);
                        dataCounter++;
                    }
                }
                // Everything is written by this single save at the end of the file.
                context.SaveChanges();
            }

        }

        /// <summary>
        /// Imports the dermatology file into DataSet 3; 34 attribute fields are followed by a class
        /// code in the 35th field.
        /// </summary>
        public static void AddDermatologyDataSet()
        {
            //ucitavanje svih podataka iz skupa
            var basePath = AppDomain.CurrentDomain.BaseDirectory;
            var filePath = Path.Combine(basePath, "Content/Datasets/dermatology.txt");
            var lines = File.ReadAllLines(filePath);
            //ucitavanje svih atributa skupa podataka
            using (DomainDbContext context = new DomainDbContext())
            {
                // Requires DataSet 3 with its attribute types; without it the file is read but
                // nothing is stored.
                var dataset = context.DataSets.Include(x => x.AttributeTypes).Include(x => x.DataClasses).FirstOrDefault(x => x.Id == 3);
                if (dataset == null)
                    return;

                //ucitavanje svakog primera
                foreach (var lineStr in lines)
                {   //ucitavanje trenutnog primera iz datoteke
                    string line = lineStr.Trim();
                    string[] vals = line.Split(',');

                    //parsiranje podataka
                    int counter = 0;

                    //kreiranje novog response-a
                    DataCase response = new DataCase();
                    response.Attributes = new List<DataAttribute>();
                    response.DataSet = dataset;

                    // Only lines with exactly 35 comma-separated fields are used.
                    if (vals.Length == 35)
                    {
                        foreach (var valueStr in vals)
                        {
                            // Stops before the last field (index 34), which holds the class code.
                            if (counter == 34)
                                break;

                            string value = valueStr.Trim();
                            // Here the AttributeType Positions start at 1, so column 0 is stored
                            // under Position 1 and column 33 under Position 34.
                            var type = dataset.AttributeTypes.FirstOrDefault(x => x.Position == counter + 1);

                            response.Attributes.Add(new DataAttribute()
                            {
                                DataSet = dataset,
                                Value = value,
                                AttributeType = type
                            });

                            counter++;
                        }

                        // Class codes "1" to "6" map one to one onto Ids 8 to 13, e.g. "4" gives
                        // Id 11; any other value leaves DataClass unassigned.
                        if (vals[34] == "1")
                            response.DataClass = context.DataClasses.FirstOrDefault(x => x.Id == 8);//prva klasa
                        else if (vals[34] == "2")
                            response.DataClass = context.DataClasses.FirstOrDefault(x => x.Id == 9);//druga klasa
                        else if (vals[34] == "3")
                            response.DataClass = context.DataClasses.FirstOrDefault(x => x.Id == 10);//treca klasa
                        else if (vals[34] == "4")
                            response.DataClass = context.DataClasses.FirstOrDefault(x => x.Id == 11);//cetvrta klasa
                        else if (vals[34] == "5")
                            response.DataClass = context.DataClasses.FirstOrDefault(x => x.Id == 12);//peta klasa
                        else if (vals[34] == "6")
                            response.DataClass = context.DataClasses.FirstOrDefault(x => x.Id == 13);//sesta klasa

                        // Each accepted line adds exactly 34 attributes to its case.
                        context.DataCases.Add(response);
                    }
                }
                // A single save commits every case from the file together.
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Imports the SPECTF training file into DataSet 4 and marks each case as a training case;
        /// here the class is in the first field and the attributes follow it.
        /// </summary>
        public static void AddSPECTFDataSet()
        {
            //ucitavanje svih podataka iz skupa
            var basePath = AppDomain.CurrentDomain.BaseDirectory;
            var filePath = Path.Combine(basePath, "Content/Datasets/SPECTF-train.txt");
            var lines = File.ReadAllLines(filePath);
            //ucitavanje svih atributa skupa podataka
            using (DomainDbContext context = new DomainDbContext())
            {
                // Needs DataSet 4 with its attribute types; otherwise the method returns early.
                var dataset = context.DataSets.Include(x => x.AttributeTypes).Include(x => x.DataClasses).FirstOrDefault(x => x.Id == 4);
                if (dataset == null)
                    return;

                //ucitavanje svakog primera
                foreach (var lineStr in lines)
                {
                    //ucitavanje trenutnog primera iz datoteke
                    string line = lineStr.Trim();
                    string[] vals = line.Split(',');

                    //parsiranje podataka
                    int counter = 0;

                    //kreiranje novog response-a
                    DataCase response = new DataCase();
                    response.Attributes = new List<DataAttribute>();
                    response.DataSet = dataset;
                    // This is the only import that sets TrainingCase to true; the SPECT import,
                    // which follows the same layout, sets it false.
                    response.TrainingCase = true;

                    // A usable line has 45 fields: one class field and 44 attribute fields.
                    if (vals.Length == 45)
                    {
                        foreach (var valueStr in vals)
                        {
                            // Field 0 is skipped here and read below as the class, so only fields
                            // 1 to 44 become attributes.
                            if (counter == 0)
                            {
                                counter++;
                                continue;
                            }

                            string value = valueStr.Trim();
                            // counter - 1 shifts positions back by one, so file column 1 is stored
                            // under Position 0 and column 44 under Position 43.
                            var type = dataset.AttributeTypes.FirstOrDefault(x => x.Position == counter - 1);

                            response.Attributes.Add(new DataAttribute()
                            {
                                DataSet = dataset,
                                Value = value,
                                AttributeType = type
                            });

                            counter++;
                        }

                        // "1" maps to Id 14 and "0" to Id 15; the class field is not trimmed, so a
                        // value with spaces around it matches neither and the case is saved
                        // without a class.
                        if (vals[0] == "1")
                            response.DataClass = context.DataClasses.FirstOrDefault(x => x.Id == 14);//prva klasa
                        else if (vals[0] == "0")
                            response.DataClass = context.DataClasses.FirstOrDefault(x => x.Id == 15);//druga klasa

                        // Attribute values are stored as they appear in the file, trimmed but not
                        // converted.
                        context.DataCases.Add(response);
                    }
                }
                // All accepted lines are saved together by this one call.
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Imports the SPECT test file into DataSet 5 with the same layout as SPECTF, except that
        /// the fields here are 0/1 flags that are stored as "true"/"false".
        /// </summary>
        public static void AddSPECTDataSet()
        {
            //ucitavanje svih podataka iz skupa
            var basePath = AppDomain.CurrentDomain.BaseDirectory;
            var filePath = Path.Combine(basePath, "Content/Datasets/SPECT-test.txt");
            var lines = File.ReadAllLines(filePath);
            //ucitavanje svih atributa skupa podataka
            using (DomainDbContext context = new DomainDbContext())
            {
                var dataset = context.DataSets.Include(x => x.AttributeTypes).Include(x => x.DataClasses).FirstOrDefault(x => x.Id == 5);
                // Needs DataSet 5; if it is missing, nothing is imported.
                if (dataset == null)
                    return;

                //ucitavanje svakog primera
                foreach (var lineStr in lines)
                {
                    //ucitavanje trenutnog primera iz datoteke
                    string line = lineStr.Trim();
                    string[] vals = line.Split(',');

                    //parsiranje podataka
                    int counter = 0;

                    //kreiranje novog response-a
                    DataCase response = new DataCase();
                    response.Attributes = new List<DataAttribute>();
                    response.DataSet = dataset;
                    // Marked as a test case, unlike the cases from the SPECTF training import.
                    response.TrainingCase = false;

                    // A usable line has 23 fields: the class code first, then 22 binary
                    // attributes.
                    if (vals.Length == 23)
                    {
                        foreach (var valueStr in vals)
                        {
                            // Field 0 is held back for the class choice below, so Positions 0 to
                            // 21 receive fields 1 to 22.
                            if (counter == 0)
                            {
                                counter++;
                                continue;
                            }

                            string value = valueStr.Trim();
                            // As in SPECTF, the Position is counter - 1, so the skipped class
                            // column does not leave a gap.
                            var type = dataset.AttributeTypes.FirstOrDefault(x => x.Position == counter - 1);

                            response.Attributes.Add(new DataAttribute()
                            {
                                DataSet = dataset,
                                Value = value == "1" ? "true" : "false",
                                AttributeType = type
                            });

                            counter++;
                        }

                        // "1" maps to Id 16 and "0" to Id 17; other values leave DataClass
                        // unassigned.
                        if (vals[0] == "1")
                            response.DataClass = context.DataClasses.FirstOrDefault(x => x.Id == 16);//prva klasa
                        else if (vals[0] == "0")
                            response.DataClass = context.DataClasses.FirstOrDefault(x => x.Id == 17);//druga klasa

                        context.DataCases.Add(response);
                    }
                }
                // The whole file is committed by this single save.
                context.SaveChanges();
            }

        }

        /// <summary>
        /// Imports a random sample of the whitespace-separated smoking file into DataSet 6; each
        /// sampled line must have 10 fields, of which eight become attributes and the ninth gives
        /// the class.
        /// </summary>
        public static void AddSmokingDataSet()
        {
            //ucitavanje svih podataka iz skupa
            var basePath = AppDomain.CurrentDomain.BaseDirectory;
            var filePath = Path.Combine(basePath, "Content/Datasets/smoking.txt");
            var lines = File.ReadAllLines(filePath);
            // A local generator used only for this sample, separate from the shared _random field.
            var rnd = new Random();
            // Keeps one hundredth of the lines, rounded down by integer division, in a random
            // order: 12,345 lines give 123, and a file of fewer than 100 lines gives none. The
            // sample differs on every run.
            var lesslines = lines.OrderBy(no => rnd.Next()).Take(lines.Count() / 100).ToArray();

            //ucitavanje svih atributa skupa podataka
            using (DomainDbContext context = new DomainDbContext())
            {
                var dataset = context.DataSets.Include(x => x.AttributeTypes).Include(x => x.DataClasses).FirstOrDefault(x => x.Id == 6);
                if (dataset == null)
                    return;

                //ucitavanje svakog primera
                foreach (var lineStr in lesslines)
                {
                    //ucitavanje trenutnog primera iz datoteke
                    string line = lineStr.Trim();
                    // Collapses any run of spaces or tabs into one space, so columns aligned with
                    // varying whitespace still split cleanly.
                    line = Regex.Replace(line, @"\s+", " ");
                    // Turns the single spaces into commas, so the split below uses the same
                    // delimiter as the other imports.
                    line = line.Replace(" ", ",");
                    string[] vals = line.Split(',');

                    //parsiranje podataka
                    int counter = 0;

                    //kreiranje novog response-a
                    DataCase response = new DataCase();
                    response.Attributes = new List<DataAttribute>();
                    response.DataSet = dataset;
                    response.TrainingCase = false;

                    // Only lines with exactly 10 fields are used; the tenth field (index 9) is
                    // never read.
                    if (vals.Length == 10)
                    {
                        foreach (var valueStr in vals)
                        {
                            // Fields 0 to 7 become attributes at Positions 0 to 7.
                            if (counter == 8)
                                break;

                            string value = valueStr.Trim();
                            var type = dataset.AttributeTypes.FirstOrDefault(x => x.Position == counter);

                            response.Attributes.Add(new DataAttribute()
                            {
                                DataSet = dataset,
                                Value = value,
                                AttributeType = type
                            });

                            counter++;
                        }
                        // Class codes "0", "1" and "2" map to Ids 18, 19 and 20; other values
                        // leave DataClass unassigned.
                        if (vals[8] == "0")
                            response.DataClass = context.DataClasses.FirstOrDefault(x => x.Id == 18);//prva klasa
                        else if (vals[8] == "1")
                            response.DataClass = context.DataClasses.FirstOrDefault(x => x.Id == 19);//druga klasa
                        else if (vals[8] == "2")
                            response.DataClass = context.DataClasses.FirstOrDefault(x => x.Id == 20);//treca klasa

                        // The case is added even when no class matched.
                        context.DataCases.Add(response);
                    }

                }

                // Only the sampled lines are saved, all in this one call.
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Imports the hepatitis file into DataSet 7. The first field gives the class, and the
        /// other 19 fields become attributes, some of them rounded up to fixed bucket values or
        /// recoded as true/false along the way.
        /// </summary>
        public static void AddHepatitisDataSet()
        {
            //ucitavanje svih podataka iz skupa
            var basePath = AppDomain.CurrentDomain.BaseDirectory;
            var filePath = Path.Combine(basePath, "Content/Datasets/hepatitis.txt");
            var lines = File.ReadAllLines(filePath);
            //ucitavanje svih atributa skupa podataka
            using (DomainDbContext context = new DomainDbContext())
            {
                var dataset = context.DataSets.Include(x => x.AttributeTypes).Include(x => x.DataClasses).FirstOrDefault(x => x.Id == 7);
                // Needs DataSet 7 with its attribute types; otherwise the method returns without
                // storing anything.
                if (dataset == null)
                    return;

                //ucitavanje svakog primera
                foreach (var lineStr in lines)
                {
                    //ucitavanje trenutnog primera iz datoteke
                    string line = lineStr.Trim();
                    string[] vals = line.Split(',');

                    //parsiranje podataka
                    int counter = 0;

                    //kreiranje novog response-a
                    DataCase response = new DataCase();
                    response.Attributes = new List<DataAttribute>();
                    response.DataSet = dataset;
                    response.TrainingCase = false;

                    // A usable line has 20 fields: the class followed by 19 attributes. All fields
                    // are read, with no early break.
                    if (vals.Length == 20)
                    {
                        foreach (var valueStr in vals)
                        {
                            // The class comes from field 0 in the loop itself: "1" gives Id 21 and
                            // "2" gives Id 22, with no other value accepted. The field is compared
                            // untrimmed.
                            if (counter == 0)
                            {
                                if (valueStr == "1")
                                    response.DataClass = context.DataClasses.FirstOrDefault(x => x.Id == 21);//prva klasa
                                else if (valueStr == "2")
                                    response.DataClass = context.DataClasses.FirstOrDefault(x => x.Id == 22);//druga klasa

                                counter++;
                                continue;
                            }

                            string value = valueStr.Trim();
                            // Positions are counter - 1, so fields 1 to 19 are stored under
                            // Positions 0 to 18 and each bucket branch below is keyed by its file
                            // column.
                            var type = dataset.AttributeTypes.FirstOrDefault(x => x.Position == counter - 1);
                            // Field 1 is always parsed as an integer; Int32.Parse throws on "?" or
                            // text, and because SaveChanges is never reached, nothing from the
                            // file is stored.
                            if (counter == 1)
                            {
                                int age = Int32.Parse(value);

                                // Rounds a value up to the next multiple of ten and leaves exact
                                // multiples unchanged, e.g. 34 gives 10 - 4 + 34 = 40, while 30
                                // stays 30.
                                if (age % 10 != 0)
                                {
                                    age = 10 - age % 10 + age;
                                    value = age.ToString();
                                }
                                
                            }
                            else if(counter == 14)
                            {
                                // Here and in the branches below, "?" passes through unchanged;
                                // any other value is parsed and replaced by the upper bound of its
                                // range.
                                if (value != "?")
                                {
                                    // Parsed with the invariant culture so that "1.5" is read the
                                    // same way on every machine; e.g. 1.5 falls past 1.2 and
                                    // becomes "2.00", and anything above 3 becomes "4.00".
                                    var bilten = Double.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                                    if (bilten <= 0.39)
                                        value = "0.39";
                                    else if (bilten <= 0.8)
                                        value = "0.80";
                                    else if (bilten <= 1.2)
                                        value = "1.20";
                                    else if (bilten <= 2)
                                        value = "2.00";
                                    else if (bilten <= 3)
                                        value = "3.00";
                                    else
                                        value = "4.00";
                                }
                                
                            }
                            else if (counter == 15)
                            {
                                if (value != "?")
                                {
                                    // Integer buckets with upper bounds 33, 80, 120, 160 and 200;
                                    // e.g. 95 becomes "120", and anything above 200 becomes "250".
                                    int alkaline = Int32.Parse(value);
                                    if (alkaline <= 33)
                                        value = "33";
                                    else if (alkaline <= 80)
                                        value = "80";
                                    else if (alkaline <= 120)
                                        value = "120";
                                    else if (alkaline <= 160)
                                        value = "160";
                                    else if (alkaline <= 200)
                                        value = "200";
                                    else
                                        value = "250";
                                }
                                
                            }
                            else if (counter == 16)
                            {
                                if (value != "?")
                                {
                                    // Buckets with upper bounds 13, 100, 200, 300 and 400; e.g. 85
                                    // becomes "100", and values over 400 become "500".
                                    int sg = Int32.Parse(value);
                                    if (sg <= 13)
                                        value = "13";
                                    else if (sg <= 100)
                                        value = "100";
                                    else if (sg <= 200)
                                        value = "200";
                                    else if (sg <= 300)
                                        value = "300";
                                    else if (sg <= 400)
                                        value = "400";
                                    else
                                        value = "500";
                                }
                                
                            }
                            else if(counter == 17)
                            {
                                if (value != "?")
                                {
                                    // Decimal buckets, also parsed with the invariant culture;
                                    // e.g. 3.5 falls past 3.0 and becomes "3.8", and anything
                                    // above 5 becomes "6.0".
                                    var albu = Double.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                                    if (albu <= 2.1)
                                        value = "2.1";
                                    else if (albu <= 3)
                                        value = "3.0";
                                    else if (albu <= 3.8)
                                        value = "3.8";
                                    else if (albu <= 4.5)
                                        value = "4.5";
                                    else if (albu <= 5)
                                        value = "5.0";
                                    else
                                        value = "6.0";
                                }
                                
                            }
                            else if(counter == 18)
                            {
                                if (value != "?")
                                {
                                    // Steps of ten up to 80; e.g. 45 becomes "50", and anything
                                    // above 80 becomes "90".
                                    int sgot = Int32.Parse(value);
                                    if (sgot <= 10)
                                        value = "10";
                                    else if (sgot <= 20)
                                        value = "20";
                                    else if (sgot <= 30)
                                        value = "30";
                                    else if (sgot <= 40)
                                        value = "40";
                                    else if (sgot <= 50)
                                        value = "50";
                                    else if (sgot <= 60)
                                        value = "60";
                                    else if (sgot <= 70)
                                        value = "70";
                                    else if (sgot <= 80)
                                        value = "80";
                                    else
                                        value = "90";
                                }
                                
                            }
                            else
                            {
                                // Every column without its own branch above (fields 2 to 13 and
                                // field 19) is a coded flag: "1" is stored as "false", and any
                                // other value except "?" is stored as "true".
                                if(value != "?")
                                    value = value == "1" ? "false" : "true";
                            }


                            response.Attributes.Add(new DataAttribute()
                            {
                                DataSet = dataset,
                                Value = value,
                                AttributeType = type
                            });

                            counter++;
                        }

                        // The case is added even when the class field matched neither code.
                        context.DataCases.Add(response);
                    }
                }

                // One save at the end commits every accepted line.
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Imports the space-separated heart disease file into DataSet 8. The first 13 fields
        /// become attributes, with numeric codes replaced by text labels, and the 14th field gives
        /// the class.
        /// </summary>
        public static void AddHeartDiseaseDataSet()
        {
            //ucitavanje svih podataka iz skupa
            var basePath = AppDomain.CurrentDomain.BaseDirectory;
            var filePath = Path.Combine(basePath, "Content/Datasets/heart-disease.hungarian.reprocessed.txt");
            var lines = File.ReadAllLines(filePath);
            //ucitavanje svih atributa skupa podataka
            using (DomainDbContext context = new DomainDbContext())
            {
                // Needs DataSet 8 with its attribute types; if it is missing, nothing is imported.
                var dataset = context.DataSets.Include(x => x.AttributeTypes).Include(x => x.DataClasses).FirstOrDefault(x => x.Id == 8);
                if (dataset == null)
                    return;

                //ucitavanje svakog primera
                foreach (var lineStr in lines)
                {
                    //ucitavanje trenutnog primera iz datoteke
                    string line = lineStr.Trim();
                    // Splits on single spaces, so a double space adds an empty field and the line
                    // then fails the 14-field check.
                    string[] vals = line.Split(' ');

                    //parsiranje podataka
                    int counter = 0;

                    //kreiranje novog response-a
                    DataCase response = new DataCase();
                    response.Attributes = new List<DataAttribute>();
                    response.DataSet = dataset;
                    response.TrainingCase = false;

                    // Only 14-field lines are used: 13 attributes plus the class.
                    if (vals.Length == 14)
                    {
                        foreach (var valueStr in vals)
                        {
                            // The last field chooses the class: codes "0" to "4" map to Ids 23 to
                            // 27, e.g. "2" gives Id 25, and any other code leaves DataClass
                            // unassigned.
                            if (counter == 13)
                            {
                                if (valueStr == "0")
                                    response.DataClass = context.DataClasses.FirstOrDefault(x => x.Id == 23);//odsustvo bolesti srca
                                else if (valueStr == "1")
                                    response.DataClass = context.DataClasses.FirstOrDefault(x => x.Id == 24);//postojanje prve vrste bolesti srca
                                else if (valueStr == "2")
                                    response.DataClass = context.DataClasses.FirstOrDefault(x => x.Id == 25);//postojanje druge vrste bolesti srca
                                else if (valueStr == "3")
                                    response.DataClass = context.DataClasses.FirstOrDefault(x => x.Id == 26);//postojanje trece vrste bolesti srca
                                else if (valueStr == "4")
                                    response.DataClass = context.DataClasses.FirstOrDefault(x => x.Id == 27);//postojanje cetvrte vrste bolesti srca

                                // The loop stops at the class field, so it never becomes an
                                // attribute.
                                break;
                            }

                            string value = valueStr.Trim();
                            var type = dataset.AttributeTypes.FirstOrDefault(x => x.Position == counter);
                            // For coded columns the code is swapped for its label, and any code
                            // not listed, including the file's -9, becomes "?".
                            if(counter == 2)
                            {
                                if (value == "1")
                                    value = "Typical angina";
                                else if (value == "2")
                                    value = "Atypical angina";
                                else if (value == "3")
                                    value = "Non-anginal pain";
                                else if (value == "4")
                                    value = "Asymptomatic";
                                else
                                    value = "?";
                            }
                            else if(counter == 5 || counter == 8)
                            {
                                // Fields 5 and 8 are 0/1 flags, stored as "false"/"true".
                                if (value == "0")
                                    value = "false";
                                else if (value == "1")
                                    value = "true";
                                else
                                    value = "?";
                            }
                            else if (counter == 6)
                            {
                                if (value == "0")
                                    value = "Normal";
                                else if (value == "1")
                                    value = "Having ST-T wave abnormality";
                                else if (value == "2")
                                    value = "Showing probable or definite left ventricular hypertrophy";
                                else
                                    value = "?";
                            }
                            else if (counter == 10)
                            {
                                if (value == "1")
                                    value = "Upsloping";
                                else if (value == "2")
                                    value = "Flat";
                                else if (value == "3")
                                    value = "Downsloping";
                                else
                                    value = "?";
                            }
                            else if (counter == 12)
                            {
                                // Codes for field 12 are 3, 6 and 7, not consecutive numbers;
                                // anything else becomes "?".
                                if (value == "3")
                                    value = "Normal";
                                else if (value == "6")
                                    value = "Fixed defect";
                                else if (value == "7")
                                    value = "Reversable defect";
                                else
                                    value = "?";
                            }
                            else
                            value = value == "-9" ? "?" : value;

                            // Positions match the column index directly (0 to 12), as in the other
                            // imports that read left to right.
                            response.Attributes.Add(new DataAttribute()
                            {
                                DataSet = dataset,
                                Value = value,
                                AttributeType = type
                            });

                            counter++;
                        }

                        // The case is queued even if the class code matched nothing.
                        context.DataCases.Add(response);
                    }
                }
                // The whole file is committed by this single save.
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Imports the fertility file into DataSet 9, mapping the nine normalized attribute values
        /// back to labels or whole numbers; the tenth field is a letter that selects the class.
        /// </summary>
        public static void AddFertilityDataSet()
        {
            //ucitavanje svih podataka iz skupa
            var basePath = AppDomain.CurrentDomain.BaseDirectory;
            var filePath = Path.Combine(basePath, "Content/Datasets/fertility_Diagnosis.txt");
            var lines = File.ReadAllLines(filePath);
            //ucitavanje svih atributa skupa podataka
            using (DomainDbContext context = new DomainDbContext())
            {
                var dataset = context.DataSets.Include(x => x.AttributeTypes).Include(x => x.DataClasses).FirstOrDefault(x => x.Id == 9);
                // Needs DataSet 9; without it the method returns early.
                if (dataset == null)
                    return;

                //ucitavanje svakog primera
                foreach (var lineStr in lines)
                {
                    //ucitavanje trenutnog primera iz datoteke
                    string line = lineStr.Trim();
                    string[] vals = line.Split(',');

                    //parsiranje podataka
                    int counter = 0;

                    //kreiranje novog response-a
                    DataCase response = new DataCase();
                    response.Attributes = new List<DataAttribute>();
                    response.DataSet = dataset;
                    response.TrainingCase = false;

                    // Only 10-field lines are used; field 9 is read below only as the class.
                    if (vals.Length == 10)
                    {
                        foreach (var valueStr in vals)
                        {
                            if (counter == 9)
                                break;

                            string value = valueStr.Trim();
                            var type = dataset.AttributeTypes.FirstOrDefault(x => x.Position == counter);
                            // Season codes are matched as exact strings, so "-0.330" or "0.3"
                            // would not match and become "?".
                            if(counter == 0)
                            {
                                if (value == "-1")
                                    value = "Winter";
                                else if (value == "-0.33")
                                    value = "Spring";
                                else if (value == "0.33")
                                    value = "Summer";
                                else if (value == "1")
                                    value = "Fall";
                                else
                                    value = "?";
                            }
                            else if(counter == 1)
                            {
                                // Parsed with the invariant culture; a non-numeric value here
                                // throws, and then none of the file is saved.
                                double ageDouble = Double.Parse(value, CultureInfo.InvariantCulture);
                                // Scales the value as 18 + x * 18 and rounds, e.g. 0.69 gives 18 +
                                // 12.42 = 30.42, stored as "30".
                                ageDouble = Math.Round(18 + ageDouble * 18);
                                value = ((int)ageDouble).ToString();
                            }
                            else if(counter == 5)
                            {
                                // A three-way code for field 5, matched as exact strings; any
                                // other value becomes "?".
                                if (value == "-1")
                                    value = "Less than three months ago";
                                else if (value == "0")
                                    value = "More than three months ago";
                                else if (value == "1")
                                    value = "No fevers";
                                else
                                    value = "?";
                            }
                            else if (counter == 6)
                            {
                                // Field 6 codes run from 0.2 to 1 and are matched as exact text,
                                // so "1.0" would become "?".
                                if (value == "0.2")
                                    value = "Several times a day";
                                else if (value == "0.4")
                                    value = "Every day";
                                else if (value == "0.6")
                                    value = "Several times a week";
                                else if (value == "0.8")
                                    value = "Once a week";
                                else if (value == "1")
                                    value = "Hardly ever or never";
                                else
                                    value = "?";
                            }
                            else if (counter == 7)
                            {
                                // A three-way code for field 7, again matched as exact strings
                                // with "?" for anything else.
                                if (value == "-1")
                                    value = "Never";
                                else if (value == "0")
                                    value = "Occasional";
                                else if (value == "1")
                                    value = "Daily";
                                else
                                    value = "?";
                            }
                            else if (counter == 8)
                            {
                                // Parsed with the invariant culture, like the age field above.
                                double hoursDouble = Double.Parse(value, CultureInfo.InvariantCulture);
                                // Scales the value as 1 + x * 15; Math.Round rounds exact halves
                                // to the even number, so 0.5 gives 8.5 and is stored as "8".
                                hoursDouble = Math.Round(1 + hoursDouble * 15);
                                value = ((int)hoursDouble).ToString();
                            }
                            else
                            {
                                // Fields 2, 3 and 4 are flags: only "1" becomes "true", and every
                                // other value becomes "false".
                                value = value == "1" ? "true" : "false";
                            }


                            response.Attributes.Add(new DataAttribute()
                            {
                                DataSet = dataset,
                                Value = value,
                                AttributeType = type
                            });

                            counter++;
                        }

                        // "N" maps to Id 28 and "O" to Id 29, matched case-sensitively and
                        // untrimmed; any other value leaves DataClass unassigned.
                        if (vals[9] == "N")
                            response.DataClass = context.DataClasses.FirstOrDefault(x => x.Id == 28);//prva klasa
                        else if (vals[9] == "O")
                            response.DataClass = context.DataClasses.FirstOrDefault(x => x.Id == 29);//druga klasa

                        // Each accepted line adds nine attributes to its case.
                        context.DataCases.Add(response);
                    }
                }

                // A single save commits all accepted lines from the file.
                context.SaveChanges();
            }
        }
    }
}
