/*
 * Turns the COM-facing DTS batch, atom and option objects into the service's BatchTask, AtomTask
 * and Options types, and sends them through a runner service proxy. It also checks the connection,
 * deletes tasks, and runs a network folder test through a task service on a coordinator host read
 * from the registry. Each public call creates its own proxy. It closes the proxy on success, and
 * on any exception it aborts the proxy and returns false. Options are converted before the batch
 * because the batch and every converted atom share that one Options object.
 */
using System;
using System.Runtime.InteropServices;
using SolidWorks.DTS.Common;
using System.Collections.Generic;
using System.ServiceModel;

namespace DTS
{
    [GuidAttribute("6072848E-C33D-4593-A77A-D19A018814B7")]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    public class DTSApplication : IDTSApplication, IDisposable
    {
        public DTSApplication()
        {
            // Port settings are loaded each time an instance is built, before any public method
            // creates a proxy.
            DTSSettings.LoadPorts();
        }

        /// <summary>
        /// The atom's own Options are never read: the conversion atom takes the batch-level options
        /// passed in, alongside the copied id, name and filename.
        /// </summary>
        void ConvertToConversionAtom(DTSAtomTask dtsAtom, Options options, out AtomTask atom)
        {
            ConversionAtomTask conversion = new ConversionAtomTask();
            conversion.Id = dtsAtom.Id;
            conversion.Name = dtsAtom.Name;
            conversion.Filename = dtsAtom.Filename;
            conversion.Options = options;

            // Dependencies and Parents are copied into new arrays in their enumeration order, so
            // an atom with no entries gets an empty array.
            List<int> deps = new List<int>();
            foreach (int dep in dtsAtom.Dependencies)
            {
                deps.Add(dep);

            }
            conversion.Dependencies = deps.ToArray();

            List<int> parents = new List<int>();
            foreach (int parent in dtsAtom.Parents)
            {
                parents.Add(parent);

            }
            conversion.Parents = parents.ToArray();

            atom = conversion;
        }

        /// <summary>
        /// Only suppresses finalization, because the class has no fields to release.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Any interface passed in must be the concrete DTSAtomTask, or the cast throws; types
        /// other than FileConversion yield a null atom.
        /// </summary>
        void ConvertToAtom(IDTSAtomTask dtsAtomInterface, Options options, out AtomTask atom)
        {
            DTSAtomTask dtsAtom;

            dtsAtom = (DTSAtomTask)dtsAtomInterface;

            if (dtsAtomInterface.Type == (int)TaskType.FileConversion)
            {
                ConvertToConversionAtom(dtsAtom, options, out atom);
                return;
            }

            atom = null;
        }

        /// <summary>
        /// Keys that are not present leave the ConversionOptions defaults in place. Each boolean
        /// key compares its value to "TRUE" ignoring case, so "true" or "True" gives true and "yes"
        /// or "1" gives false.
        /// </summary>
        void ConvertToConversionOptions(DTSOptions dtsOptions, out Options options)
        {
            ConversionOptions conv = new ConversionOptions();

            // A null options object yields null options rather than a ConversionOptions filled
            // with defaults.
            if (dtsOptions == null)
            {
                options = null;
                return;
            }
            string value;

            if (dtsOptions.Options.TryGetValue("BO_CONVERT_ACTIVATE_ALL_CONFIGS", out value))
            {
                conv.ActivateAllConfigurations = (String.Compare(value, "TRUE", true) == 0);
            }

            if (dtsOptions.Options.TryGetValue("BO_CONVERT_AUTO_UPDATE_BOM", out value))
            {
                conv.AutomaticUpdateOfBOM = (String.Compare(value, "TRUE", true) == 0);
            }

            if (dtsOptions.Options.TryGetValue("BO_CONVERT_MISSING_REFS", out value))
            {
                conv.UpdateFilesWithMissingRefs = (String.Compare(value, "TRUE", true) == 0);
            }

            if (dtsOptions.Options.TryGetValue("BO_CONVERT_UPDATE_CONVERTED", out value))
            {
                conv.UpdateConverted = (String.Compare(value, "TRUE", true) == 0);
            }

            if (dtsOptions.Options.TryGetValue("BO_LOAD_EXTERNAL_REFS", out value))
            {
                int refs = (int)CommandOptions.DoNotLoadAnyExtRef;

                // LoadExternalRefs is set only when the text parses as an integer: "2" sets 2,
                // while "abc" leaves the default.
                if (Int32.TryParse(value, out refs))
                {
                    conv.LoadExternalRefs = refs;
                }
            }
            options = conv;
        }

        /// <summary>
        /// Only FileConversion batches get options; every other type sends null options.
        /// </summary>
        void ConvertToOptions(TaskType type, IDTSOptions dtsOptionsInterface, out Options options)
        {
            DTSOptions dtsOptions;

            // A null interface casts to null, which ConvertToConversionOptions then returns as
            // null options for a FileConversion batch.
            dtsOptions = (DTSOptions)dtsOptionsInterface;

            if (type == TaskType.FileConversion)
            {
                ConvertToConversionOptions(dtsOptions, out options);
                return;
            }

            options = null;
        }

        /// <summary>
        /// Copies the header fields, then converts and adds each atom in the order of the batch's
        /// Tasks. An atom that is not a FileConversion is added as null.
        /// </summary>
        void ConvertToBatch(IDTSBatchTask dtsBatchInterface, Options options, out BatchTask batch)
        {
            DTSBatchTask dtsBatch;

            dtsBatch = (DTSBatchTask)dtsBatchInterface;

            batch = new BatchTask();
            batch.Id = dtsBatch.Id;
            batch.Name = dtsBatch.Name;
            batch.Type = (TaskType)dtsBatch.Type;
            batch.AfterPrevious = dtsBatch.AfterPrevious;
            batch.Scheduled = dtsBatch.Scheduled;
            batch.Options = options;
            // The same SWVersion string is parsed here and is later passed to AddDataSource in
            // DistributeTask.
            batch.Version = new ProductVersion(dtsBatchInterface.SWVersion);
            batch.Timeout = dtsBatch.Timeout;

            foreach (IDTSAtomTask dtsAtom in dtsBatch.Tasks)
            {
                AtomTask atom;

                ConvertToAtom(dtsAtom, options, out atom);
                batch.AddTask(atom);
            }
        }

        public bool DistributeTask(IDTSBatchTask dtsBatch)
        {
            bool ret = false;
            BatchTask batch;
            Options options;

            // Conversion runs outside the try block, so a failed cast or version parse throws to
            // the caller instead of returning false.
            ConvertToOptions(
                (TaskType)dtsBatch.Type,
                dtsBatch.Options,
                out options);

            ConvertToBatch(dtsBatch, options, out batch);

            RunnerServiceProxy service = RunnerServiceProxy.Create(new DummyRunnerCallback());

            try
            {
                // The data source is registered on the same proxy before the batch is sent on it.
                service.AddDataSource(dtsBatch.DatabaseSource, dtsBatch.SWVersion);

                ret = service.DistributeTask(batch);
                service.Close();
            }
            catch (Exception)
            {
                // Any exception, from the service calls or from Close, aborts the proxy and
                // reports false.
                service.Abort();
                return false;
            }

            return ret;
        }

        /// <summary>
        /// False means either that the service reported no connection or that the call failed.
        /// </summary>
        public bool IsConnected()
        {
            bool ret = false;

            RunnerServiceProxy service = RunnerServiceProxy.Create(new DummyRunnerCallback());

            try
            {
                ret = service.IsConnected();
                service.Close();
            }
            catch (Exception)
            {
                service.Abort();
                return false;
            }

            return ret;
        }

        /// <summary>
        /// The task ids are passed through unchanged; false also covers a failed call.
        /// </summary>
        public bool DeleteTasks(int[] tasks)
        {
            bool ret = false;

            RunnerServiceProxy service = RunnerServiceProxy.Create(new DummyRunnerCallback());

            try
            {
                ret = service.DeleteTasks(tasks);
                service.Close();
            }
            catch (Exception)
            {
                service.Abort();
                return false;
            }

            return ret;
        }

        /// <summary>
        /// A missing, empty or unreadable coordinator host returns false with results still null.
        /// </summary>
        public bool DoNetworkTest(string[] paths, out IDTSNetworkTest[] results)
        {
            string coordinatorHost;
            PingFolderPowerTask test = new PingFolderPowerTask();
            test.Paths = paths;
            results = null;

            //
            // get coordinator host
            //
            try
            {
                coordinatorHost = (string)DTSRegistry.GetValue(
                    DTSRegistry.GetCurrentUserGeneral(false),
                    DTSRegistry.RegCoordinatorMachine,
                    null);

                if (String.IsNullOrEmpty(coordinatorHost))
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }

            // The coordinator host is read from the registry on every call.
            TaskServiceProxy service = TaskServiceProxy.Create(coordinatorHost);
            results = null;

            try
            {
                // The test is broadcast, and each returned task becomes one DTSNetworkTest, in the
                // order returned.
                PowerTask [] tests = service.BroadcastTask(test);
                results = new IDTSNetworkTest[tests.Length];

                for (int i = 0; i < tests.Length; i++)
                {
                    // A returned task that is not a PingFolderPowerTask throws here and goes to
                    // the catch.
                    PingFolderPowerTask indivTest = (PingFolderPowerTask) tests[i];
                    DTSNetworkTest postTest = new DTSNetworkTest();
                    postTest.Node = indivTest.Node;
                    postTest.Ping = indivTest.Ping;

                    // Failed holds indices into the path list. With paths {A, B, C} and Failed
                    // {1}, B is recorded as failed and A and C as succeeded. The path text is
                    // taken from the returned task's own Paths.
                    List<int> failedPaths = new List<int>(indivTest.Failed);
                    
                    for (int j = 0; j < paths.Length; j++)
                    {
                        if (failedPaths.Contains(j))
                        {
                            postTest.AddFailedPath(indivTest.Paths[j]);
                        }
                        else {
                            postTest.AddSucceededPath(indivTest.Paths[j]);
                        }
                    }

                    results[i] = postTest;
                }

                service.Close();
                return true;
            }
            catch (Exception)
            {
                service.Abort();
                return false;
            }
        }
    }
}
