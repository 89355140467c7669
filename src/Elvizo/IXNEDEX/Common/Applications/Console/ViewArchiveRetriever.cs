/*
 * Fetches the view archive list from ConsoleAdminService and splits it by IsResourceArchive into
 * plain view archives and resource archives. Both lists are static, so all instances share them.
 * Each getter loads them on first use, and Refresh replaces both inside one lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elvizo.IXNEDEX.Common.Applications.Console;
using Elvizo.IXNEDEX.SAL.Services;
using log4net;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.Common.Applications.Console
{
    public class ViewArchiveRetriever : IViewArchiveRetriever
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ViewArchiveRetriever));
        private ConsoleAdminService service;
        /// <summary>
        /// Shared by every instance; null until the first successful Refresh.
        /// </summary>
        private static List<ViewArchive> viewArchives;

        private static object syncRoot = new object();

        public List<ViewArchive> ViewArchives
        {
            get
            {
                if (viewArchives == null)
                {
                    Refresh();
                }
                log.Debug("Returning ViewArchive list");

                return viewArchives;       
            }
        }
        
        private static List<ViewArchive> viewResourceArchives;

        public List<ViewArchive> ViewResourceArchives
        {
            get
            {
                if (viewResourceArchives == null)
                {
                    Refresh();
                }

                log.Debug("Returning ViewResourceArchives list");

                return viewResourceArchives;
            }
        }


        public void Refresh()
        {
            try
            {
                lock (syncRoot)
                {
                    // The service is created on first refresh and reused by later refreshes on the
                    // same instance.
                    if (service == null)
                    {
                        log.Debug("Instantiating ConsoleAdminService.");
                        service = new Elvizo.IXNEDEX.SAL.Services.ConsoleAdminService();
                    }

                    log.Debug("Getting ViewArchives from ConsoleAdminService.");
                    List<ViewArchive> viewArchiveList = service.GetViewArchives();

                    // Each archive goes into exactly one of the two lists. For example, three
                    // archives of which one is a resource archive give ViewArchives two entries
                    // and ViewResourceArchives one.
                    viewArchives = viewArchiveList.Where(v => !v.IsResourceArchive()).ToList();
                    viewResourceArchives = viewArchiveList.Where(v => v.IsResourceArchive()).ToList();      
                }

            }
            catch (Exception e)
            {
                // The error is logged and rethrown; a failure in the service call leaves both
                // lists as they were.
                log.ErrorFormat("Failed GetViewArchives. Exception: {0}", e.Message);
                throw;
            }
        }

    }
}
