/*
 * Runs ONVIF recording and event searches. A Find call opens a search on the device and returns a
 * token. The matching GetSearchResults call is then repeated with that token, collecting each
 * batch, until the device reports the search completed or sends no result list. Nothing here is
 * cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VMSManagedDevices.Wcf.MessageContracts.Onvif;
using VMSManagedDevices.Wcf.MessageContracts.Onvif.Ver10.Search;

namespace VMSManagedDevices.Onvif.Clients
{
    internal class SearchClient10
        : Client<SearchServiceClient10>
    {
        #region Constants

        /// <summary>
        /// xs:duration strings: 10 seconds for how long the device keeps an idle search alive, and
        /// 5 seconds for how long each result request may wait for new matches.
        /// </summary>
        private const string KeepAliveTime = "PT10S";
        private const string WaitTime = "PT5S";
        /// <summary>
        /// Marks the included source as a media profile token, so FindRecordings matches recordings
        /// made from that profile.
        /// </summary>
        private const string ProfileSourceType = "http://www.onvif.org/ver10/schema/Profile";

        #endregion

        #region Public members

        public RecordingSummary GetRecordingSummary(Context context)
        {
            return Execute(channel => channel.GetRecordingSummary(new GetRecordingSummaryRequest(), context.CancellationToken).Summary);
        }

        /// <summary>The recordings made from the media profile <paramref name="profileToken"/>.</summary>
        public IEnumerable<RecordingInformation> GetRecordingSearchResults(string profileToken, int maxMatches, Context context)
        {
            // maxMatches caps how many recordings the device reports for this search.
            var searchToken = Execute(channel => channel.FindRecordings(new FindRecordingsRequest
            {
                Scope = new SearchScope { IncludedSources = new[] { new SourceReference { Token = profileToken, Type = ProfileSourceType } } },
                MaxMatches = maxMatches,
                KeepAliveTime = KeepAliveTime
            }, context.CancellationToken).SearchToken);
            var results = new List<RecordingInformation>();
            FindRecordingResultList resultList;
            do
            {
                resultList = Execute(channel => channel.GetRecordingSearchResults(
                    new GetRecordingSearchResultsRequest { SearchToken = searchToken, WaitTime = WaitTime }, context.CancellationToken).ResultList);
                // A batch without recordings adds nothing; a null list also ends the loop.
                results.AddRange(resultList?.RecordingInformation ?? Enumerable.Empty<RecordingInformation>());
            } while (resultList != null && resultList.SearchState != SearchState.Completed);

            // The list holds every batch in arrival order and is fully built here, despite the
            // IEnumerable return type.
            return results;
        }

        /// <summary>The events recorded in <paramref name="recordingTokens"/> between <paramref name="from"/> and <paramref name="until"/>.</summary>
        public FindEventResult[] GetEventSearchResults(string[] recordingTokens, DateTime from, DateTime until, Context context)
        {
            var searchToken = Execute(channel => channel.FindEvents(new FindEventsRequest
            {
                StartPoint = from,
                EndPoint = until,
                Scope = new SearchScope { IncludedRecordings = recordingTokens },
                KeepAliveTime = KeepAliveTime
            }, context.CancellationToken).SearchToken);
            // The same poll loop as the recording search follows, differing only in request and
            // result types.
            var results = new List<FindEventResult>();
            FindEventResultList resultList;
            do
            {
                resultList = Execute(channel => channel.GetEventSearchResults(
                    new GetEventSearchResultsRequest { SearchToken = searchToken, WaitTime = WaitTime }, context.CancellationToken).ResultList);
                results.AddRange(resultList?.Result ?? Enumerable.Empty<FindEventResult>());
            } while (resultList != null && resultList.SearchState != SearchState.Completed);

            return results.ToArray();
        }

        #endregion
    }
}
