/*
 * A property bag that describes one resource of a job: job name and id, name, type, source, a
 * baseline flag and a location map. ToString writes all of them as text, one line for the fields
 * and one line for each map entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Common.Applications.Analysis.Interfaces;

namespace Elvizo.IXNEDEX.Common.Applications.Analysis
{
    #region ResourceBundleImpl class

    public class ResourceBundleImpl : IResourceBundle
    {
        /// <summary>
        /// Six placeholders on one line. IsBaseline formats as True or False.
        /// </summary>
        private const String TO_STRING_DATA = "JobName={0}, JobId={1}, Name={2}, Type={3}, Source={4}, IsBaseline={5}\n";
        /// <summary>
        /// One line for each location map entry.
        /// </summary>
        private const String TO_STRING_LOCATIONMAP = "Locationmap: Key={0}, Value={1}\n";
        private bool isBaseline;
        /// <summary>
        /// A non-generic dictionary, so its keys and values are objects written out through their
        /// own ToString.
        /// </summary>
        private IDictionary locationMap;
        private string source;
        private string type;
        private string name;
        private string jobId;
        private string jobName;

        public string JobName
        {
            get { return jobName; }
            set { jobName = value; }
        }

        public string JobId
        {
            get { return jobId; }
            set { jobId = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        public string Source
        {
            get { return source; }
            set { source = value; }
        }

        public IDictionary LocationMap
        {
            get { return locationMap; }
            set { locationMap = value; }
        }

        public bool IsBaseline
        {
            get { return isBaseline; }
            set { isBaseline = value; }
        }

        public override String ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append( String.Format(TO_STRING_DATA, JobName, JobId, Name, Type, Source, IsBaseline) );
            // LocationMap must be set before ToString is called, because its keys are enumerated.
            // For example, the entry a to x appends the line "Locationmap: Key=a, Value=x".
            // Entries come out in the dictionary's enumeration order.
            foreach (Object key in LocationMap.Keys)
            {
                sb.Append(String.Format(TO_STRING_LOCATIONMAP, key, LocationMap[key]));
            }
            return sb.ToString();
        }
    }

    #endregion

}
