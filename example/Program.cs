/*
 * Runs one heart-risk examination from eight command-line arguments, either in this process or,
 * when the first argument is --web, inside an ASP.NET application host. For the web path, Main
 * builds a site folder under the output folder, copies in the assemblies, copies the files tree
 * and writes a Web.config. It then creates a Program in the host's application domain; deriving
 * from MarshalByRefObject lets it be called there through a proxy. Both paths meet in Examine,
 * which fills the session's Formula, computes the risks, draws the charts and writes advice.html
 * and guidelines.html. Outside web mode it also compares with and saves examination.xml.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Hosting;
using Galmedor.HeartScore.Framework.Classes;
using Galmedor.HeartScore.Framework.Entities;
using Galmedor.HeartScore.Framework.Helpers;

namespace Galmedor.HeartScore.Example
{
    /// <summary>
    /// One HeartScore examination from the command line, done as the Windows program does it,
    /// or with --web as the web application does it inside ASP.NET.
    /// </summary>
    public class Program : MarshalByRefObject
    {
        /// <summary>
        /// Returns 2 when the argument count is wrong and 0 otherwise. Argument errors in Examine
        /// are not caught, so they end the program with an exception.
        /// </summary>
        public static int Main(string[] args)
        {
            bool web = args.Length > 0 && args[0] == "--web";
            if (web)
            {
                // Dropping the flag makes both modes use the same indices: version 0, sex 1,
                // birthdate 2, sbp 3, cholesterol 4, smoker 5, output folder 6, name 7. For
                // example, nine arguments starting with --web become those eight.
                args = args.Skip(1).ToArray();
            }
            if (args.Length != 8)
            {
                Console.Error.WriteLine("usage: [--web] version sex(Male|Female) birthdate sbp cholesterol(mmol/L) smoker(0|1) outputFolder name");
                return 2;
            }
            // Created before either path, because the web site is placed inside it and Examine
            // writes its pages there.
            Directory.CreateDirectory(args[6]);
            if (!web)
            {
                new Program().Examine(new Session("windows"), args);
                return 0;
            }

            // The ASP.NET host's part: the application's folder, its bin, its files and its Web.config.
            string site = Path.Combine(Path.GetFullPath(args[6]), "web");
            string bin = Path.Combine(site, "bin");
            Directory.CreateDirectory(bin);
            // The host domain loads assemblies from the site's bin folder. The running program's
            // own assembly is added to every DLL beside it, and overwriting lets repeated runs
            // refresh older copies.
            foreach (string assembly in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll").Concat(new[] { typeof(Program).Assembly.Location }))
            {
                File.Copy(assembly, Path.Combine(bin, Path.GetFileName(assembly)), true);
            }
            string files = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "files");
            foreach (string file in Directory.GetFiles(files, "*", SearchOption.AllDirectories))
            {
                // Cutting the files folder's length plus one separator leaves the relative path.
                // For example, files = C:\app\files and file = C:\app\files\img\a.png give
                // img\a.png, copied to site\files\img\a.png.
                string copy = Path.Combine(site, "files", file.Substring(files.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy, true);
            }
            // Rewritten on every run, so the two appSettings always hold these values.
            File.WriteAllText(Path.Combine(site, "Web.config"),
                "<?xml version=\"1.0\"?>\n<configuration>\n  <appSettings>\n"
                + "    <add key=\"ApplicationRiskModel\" value=\"europehigh\" />\n"
                + "    <add key=\"ApplicationUnitCholesterol\" value=\"mmol/L\" />\n"
                + "  </appSettings>\n</configuration>\n");
            // Creates a new application domain with virtual root "/" at the site folder and
            // returns a proxy. The call on the next line therefore runs inside that domain.
            Program host = (Program)ApplicationHost.CreateApplicationHost(typeof(Program), "/", site);
            host.RunInWebApplication(args);
            return 0;
        }

        public void RunInWebApplication(string[] args)
        {
            // Gives the current thread an HttpContext whose response goes to the console, before
            // the web Session is built. Anything these calls read from HttpContext.Current then
            // finds a request.
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest("", "", Console.Out));
            Session session = new Session("web");
            Console.WriteLine("root: " + session.root);
            Console.WriteLine("resources: " + session.ResourcesPath);
            Examine(session, args);
        }

        /// <summary>
        /// All numbers and the birthdate are parsed with the invariant culture, so "5.2" means 5.2
        /// and "1960-05-01" is read the same on any machine culture. A malformed value throws a
        /// FormatException. The output path is made absolute, so the pages and the XML land in the
        /// same place in both modes.
        /// </summary>
        private void Examine(Session session, string[] args)
        {
            string version = args[0], sex = args[1], output = Path.GetFullPath(args[6]);

            // 1. The examination.
            session.currentVersion = LocalVersion.Load(version);
            Formula formula = session.formula;
            formula.PatientSex = sex;
            formula.PatientDOB = DateTime.Parse(args[2], CultureInfo.InvariantCulture);
            formula.ExamSbp = int.Parse(args[3], CultureInfo.InvariantCulture);
            formula.ExamCholesterol = double.Parse(args[4], CultureInfo.InvariantCulture);
            formula.ExamSmoker = int.Parse(args[5], CultureInfo.InvariantCulture);
            formula.PatientName = args[7];
            formula.ExaminationDate = DateTime.Today;
            formula.RiskModel = version;
            formula.SbpUnitDefault = Parameter.sbpBaseUnit;
            formula.CholesterolUnitDisplay = Parameter.cholesterolBaseUnit;
            session.loadGoalsValues(sex);
            // Unlike output, this path ends with a directory separator.
            session.FilesTempPath = output + Path.DirectorySeparatorChar;

            // 2. The risks.
            Formula.EnumFormula formulaType = formula.ComputeRisks(session.currentVersion.CurrentRiskChart, true, session.currentVersion.CurrentNumberFormat);
            Console.WriteLine("risk: {0}%, goal risk: {1}%, relative risk: {2}, risk age: {3}", formula.ExamRisk, formula.GoalRisk, formula.RelativeRisk, formula.ExamRiskAge);

            // 3. The advice, the charts and the two pages.
            Engine engine = new Engine(session);
            engine.LoadAdvice();
            Chart chart = new Chart();
            chart.DrawBarChartImage(session.FileBarChart, formula, session.currentVersion);
            // The bar labels are joined before the pie is drawn, because the same chart's
            // ChartLabels are read again after the pie drawing for pieCount and pieLabels.
            string barLabels = string.Join("<br/>", chart.ChartLabels.Values.Cast<string>());
            chart.DrawPieChartImage(session.FilePieChart, formula, session.currentVersion);
            int pieCount = chart.ChartLabels.Count;
            string pieLabels = string.Join("<br/>", chart.ChartLabels.Values.Cast<string>());
            Write(Path.Combine(output, "advice.html"), engine.AdvicePatient(pieCount, pieLabels, barLabels, formulaType));
            Write(Path.Combine(output, "guidelines.html"), engine.AdviceGuidelines(formulaType, true, "https://www.escardio.org/"));
            // Web mode ends after the two pages: nothing is read from or written to
            // examination.xml.
            if (session.appMode == "web")
            {
                return;
            }

            // 4. The examination saved, and the risk progress over the one saved before.
            string saved = Path.Combine(output, "examination.xml");
            Xml xml = new Xml(session);
            if (File.Exists(saved))
            {
                // The earlier examination's risks are recomputed with the risk chart of its own
                // stored risk model, but with the current number format. The table then holds two
                // rows, earlier first and current second.
                Formula earlier = xml.ReadXml(saved);
                earlier.ComputeRisks(LocalVersion.Load(earlier.RiskModel).CurrentRiskChart, true, session.currentVersion.CurrentNumberFormat);
                DataTable table = new DataTable();
                table.Columns.Add("examDate", typeof(DateTime));
                table.Columns.Add("risk", typeof(double));
                table.Columns.Add("goalRisk", typeof(double));
                table.Rows.Add(earlier.ExaminationDate, earlier.ExamRisk, earlier.GoalRisk);
                table.Rows.Add(formula.ExaminationDate, formula.ExamRisk, formula.GoalRisk);
                Console.WriteLine("progress chart: " + chart.DrawProgressChartImage(session.getProgressChartFile("risk"), table, formula, session.currentVersion, "risk", session.Translate("risk")));
            }
            // Written after the read above, so the comparison sees the previous run's file and the
            // next run will see this one.
            xml.XmlToFile(saved);
            Console.WriteLine("saved: " + saved);
        }

        /// <summary>
        /// Overwrites any existing page of the same name.
        /// </summary>
        private static void Write(string file, string html)
        {
            File.WriteAllText(file, html);
            Console.WriteLine("page: " + file);
        }
    }
}
