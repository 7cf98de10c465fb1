using AuditData;
using CentralServer;
using Garvanex.Infrastructure.Exceptions;
using Garvanex.Infrastructure.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Garvanex.Data
{
    /// <summary>
    /// Класс <see cref="DataManager"/> предоставляет доступ к данным администратора и CentralServerClient.
    /// </summary>
    public class DataManager
    {
        /// <summary>
        /// Сессия сервера.
        /// </summary>
        private volatile ServerSession _session;

        /// <summary>
        /// Указывает, доступна ли сессия администратора.
        /// </summary>
        public bool HasAdminSession => _session?.AdminSession is not null;

        /// <summary>
        /// Событие, вызываемое, когда данные обновлены.
        /// </summary>
        public event EventHandler<DataUpdatedEventArgs> DataUpdated;

        /// <summary>
        /// Устанавливает значение сессии сервера.
        /// </summary>
        public ServerSession Session { set => _session = value; }

        /// <summary>
        /// Выполняет запрос, связанный с администрированием/данными сервера.
        /// </summary>
        /// <typeparam name="T">Тип возвращаемого значения запроса.</typeparam>
        /// <param name="func">Запрос, связанный с администрированием/данными сервера.</param>
        /// <returns>Возвращает значение, представляющее результат запроса после обработки.</returns>
        /// <exception cref="GarvanexException">Возникает при ошибке соединения или выполнении запроса.</exception>
        public T Do<T>(Func<AdminSession, T> func) => DoInternal(func);

        /// <summary>
        /// Выполняет запрос, связанный с администрированием/данными сервера.
        /// </summary>
        /// <param name="action">Запрос, связанный с администрированием/данными сервера.</param>
        /// <exception cref="GarvanexException">Возникает при ошибке соединения или выполнении запроса.</exception>
        public void Do(Action<AdminSession> action) => DoInternal(action);

        /// <summary>
        /// Асинхронно выполняет запрос, связанный с администрированием/данными сервера.
        /// </summary>
        /// <typeparam name="T">Тип возвращаемого значения запроса.</typeparam>
        /// <param name="func">Запрос, связанный с администрированием/данными сервера.</param>
        /// <param name="cancellationToken">Контекст приостановки исполнения для наблюдателей отмены.</param>
        /// <returns>Задача, представляющая асинхронную операцию. Результатом задачи является получение данных.</returns>
        /// <exception cref="GarvanexException">Возникает при ошибке соединения или выполнении запроса.</exception>
        public Task<T> DoAsync<T>(Func<AdminSession, T> func, CancellationToken cancellationToken = default)
        {
            // The token only stops the work from starting. Once it runs, cancelling completes the
            // returned task as cancelled, but the server request keeps running in the background.
            return Task.Factory
                .StartNew(() => DoInternal(func), cancellationToken)
                .WaitAsync(cancellationToken);
        }

        /// <summary>
        /// Асинхронно выполняет запрос, связанный с администрированием/данными сервера.
        /// </summary>
        /// <param name="func">Запрос, связанный с администрированием/данными сервера.</param>
        /// <param name="cancellationToken">Контекст приостановки исполнения для наблюдателей отмены.</param>
        /// <returns>Задача, представляющая асинхронную операцию. Результатом задачи является получение данных.</returns>
        /// <exception cref="GarvanexException">Возникает при ошибке соединения или выполнении запроса.</exception>
        public Task DoAsync(Action<AdminSession> func, CancellationToken cancellationToken = default)
        {
            // Cancellation works as in the generic overload: the request itself is never
            // interrupted.
            return Task.Factory
                .StartNew(() => DoInternal(func), cancellationToken)
                .WaitAsync(cancellationToken);
        }

        /// <summary>
        /// Выполняет запрос, связанный с данными клиента центрального сервера.
        /// </summary>
        /// <typeparam name="T">Тип возвращаемого значения запроса.</typeparam>
        /// <param name="func">Запрос, связанный с данными клиента центрального сервера.</param>
        /// <param name="cancellationToken">Контекст приостановки исполнения для наблюдателей отмены.</param>
        /// <returns>Задача, представляющая асинхронную операцию. Результатом задачи является получение данных.</returns>
        /// <exception cref="GarvanexException">Возникает при ошибке соединения или выполнении запроса.</exception>
        public Task<T> DoClientAsync<T>(Func<CentralServerClient, T> func, CancellationToken cancellationToken = default)
        {
            // Cancellation works as in DoAsync: it abandons the wait, not the request.
            return Task.Factory.StartNew(() => DoInternal<T>(func), cancellationToken).WaitAsync(cancellationToken);
        }

        public Task<AuditRecordsResult> GetAuditRecordsAsync(AuditRecordsFilter filter, SourceDatabase source, CancellationToken cancellationToken)
        {
            // Task.Run runs this on the thread pool. A missing session or audit journal, or an
            // ignored error, gives null AuditRecords and IsLimitExceeded false.
            return Task.Run(() =>
            {
                var request = new AuditRecordsRequest { Filter = filter, Source = source };
                var response = GetAuditRecords(request);
                return new AuditRecordsResult()
                {
                    AuditRecords = response?.Records,
                    IsLimitExceeded = response?.IsRecordsLimitExceeded ?? false
                };
            }, cancellationToken).WaitAsync(cancellationToken);
        }

        /// <summary>
        /// Получает информацию объекта, указанного в параметре <paramref name="request"/>.
        /// </summary>
        /// <param name="request">Параметры запроса.</param>
        /// <returns>Данные объекта. Возвращается <see langword="null"/> при ошибке получения.</returns>
        /// <exception cref="GarvanexException">Возникает при ошибке соединения или выполнении запроса.</exception>
        public ObjectResult GetObjects(ObjectRequest request)
        {
            // Returns null when there is no admin session or HandleException ignores the error.
            return Do(x => x?.GetObjects(request));
        }

        /// <summary>
        /// Получает информацию объекта, указанного в параметре <paramref name="request"/>.
        /// </summary>
        /// <param name="request">Параметры запроса.</param>
        /// <returns>Данные объекта. Возвращается <see langword="null"/> при ошибке получения.</returns>
        /// <exception cref="GarvanexException">Возникает при ошибке соединения или выполнении запроса.</exception>
        public ObjectResult GetObjects(ObjectRequestEx request)
        {
            return Do(x => x?.GetObjects(request));
        }

        /// <summary>
        /// Асинхронно получает информацию объекта, указанного в параметре <paramref name="request"/>.
        /// </summary>
        /// <param name="request">Параметры запроса.</param>
        /// <param name="cancellationToken">Контекст приостановки исполнения для наблюдателей отмены.</param>
        /// <returns>Задача, представляющая асинхронную операцию. Результатом задачи является данные объекта. Возвращается <see langword="null"/> при ошибке получения.</returns>
        /// <exception cref="GarvanexException">Возникает при ошибке соединения или выполнении запроса.</exception>
        public Task<ObjectResult> GetObjectsAsync(ObjectRequest request, CancellationToken cancellationToken = default)
        {
            return DoAsync(x => x?.GetObjects(request), cancellationToken);
        }

        /// <summary>
        /// Асинхронно получает информацию объекта, указанного в параметре <paramref name="request"/>.
        /// </summary>
        /// <param name="request">Параметры запроса.</param>
        /// <param name="cancellationToken">Контекст приостановки исполнения для наблюдателей отмены.</param>
        /// <returns>Задача, представляющая асинхронную операцию. Результатом задачи является данные объекта. Возвращается <see langword="null"/> при ошибке получения.</returns>
        /// <exception cref="GarvanexException">Возникает при ошибке соединения или выполнении запроса.</exception>
        public Task<ObjectResult> GetObjectsAsync(ObjectRequestEx request, CancellationToken cancellationToken = default)
        {
            return DoAsync(x => x?.GetObjects(request), cancellationToken);
        }
        
        /// <summary>
        /// Обрабатывает исключения типа <see cref="CSException"/> и <see cref="ObjectDisposedException"/>.
        /// </summary>
        /// <param name="ex">Исключение, которое требуется обработать.</param>
        /// <exception cref="GarvanexException">Сведения об исключении</exception>
        private static void HandleException(Exception ex)
        {
            switch (ex)
            {
                case CSException csEx:
                    // This one server error code is ignored. No exception reaches the caller, and
                    // the calling method returns its default value instead (null for references).
                    // Every other CSException is wrapped in GarvanexException with the server's
                    // message.
                    if (csEx.ErrorCode == -2130509817)
                        break;
                    else
                        throw new GarvanexException(CSException.GetErrorMessage(csEx.ErrorCode), ex);
                case ObjectDisposedException odEx:
                    // A disposed object named "InterfaceHolderT" is also ignored. A request that
                    // meets it returns null or default rather than failing.
                    if (odEx.ObjectName == "InterfaceHolderT")
                        break;
                    else
                        throw ex;
                // Any other exception is rethrown as it is, without wrapping in GarvanexException.
                default: throw ex;
            }
        }

        /// <summary>
        /// Получает информацию объекта с указанным в <paramref name="id"/> идентификатором.
        /// </summary>
        /// <typeparam name="T">Тип объекта. Должен реализовать <see cref="IResource"/> и <see langword="new"/>().</typeparam>
        /// <param name="id">Идентификатор объекта, информацию по которому требуется получить.</param>
        /// <returns>Данные объекта указанного типа. Возвращается <see langword="null"/> при ошибке получения.</returns>
        /// <exception cref="GarvanexException">Возникает при ошибке соединения или выполнении запроса.</exception>
        public T LoadObjectEx<T>(int id) where T : IResource, new()
        {
            var resource = new T() { Id = id };
            var request = new ObjectRequestEx();
            request.Resources.Add(resource);
            var result = GetObjects(request);
            // SingleOrDefault throws InvalidOperationException when more than one object comes
            // back. That exception does not pass through HandleException.
            return result.GetCsObjects<T>().SingleOrDefault();
        }

        /// <summary>
        /// Обновляет данные объектов, указанных в параметре <paramref name="requests"/>.
        /// </summary>
        /// <param name="databaseType">Тип базы данных.</param>
        /// <param name="requests">Запросы на обновление объектов.</param>
        /// <returns>Результаты операций. В том же порядке, в котором запросы присутствуют в параметре <paramref name="requests"/>.</returns>
        /// <exception cref="GarvanexException">Возникает при ошибке соединения или выполнении запроса.</exception>
        public List<UpdateResult> UpdateObjects(DatabaseType databaseType, List<UpdateRequest> requests)
        {
            try
            {
                var results = Do(x => x?.UpdateObjects(databaseType, requests));
                // Events fire only when every result has ErrorCode 0. One failure suppresses
                // notifications for all requests, including the successful ones. Null results (no
                // admin session or an ignored error) raise nothing.
                if (results != null && results.All(x => x.ErrorCode == 0))
                {
                    // Results are paired by index, so the server must return exactly one result
                    // per request, in request order.
                    for (int i = 0; i < requests.Count; i++)
                    {
                        var req = requests[i];
                        var res = results[i];
                        OnDataUpdated(new DataUpdatedEventArgs(req, res, databaseType));
                    }
                }
                return results;
            }
            catch (Exception ex)
            {
                // This also catches exceptions thrown by DataUpdated handlers. If HandleException
                // ignores one, the method returns null even though the update already went
                // through.
                HandleException(ex);
            }
            return null;
        }

        /// <summary>
        /// Асинхронно обновляет данные объектов, указанных в параметре <paramref name="requests"/>.
        /// </summary>
        /// <param name="databaseType">Тип базы данных.</param>
        /// <param name="requests">Запросы на обновление объектов.</param>
        /// <param name="cancellationToken">Контекст приостановки исполнения для наблюдателей отмены.</param>
        /// <returns>Результаты операций. В том же порядке, в котором запросы присутствуют в параметре <paramref name="requests"/>.</returns>
        /// <exception cref="GarvanexException">Возникает при ошибке соединения или выполнении запроса.</exception>
        public async Task<List<UpdateResult>> UpdateObjectsAsync(
          DatabaseType databaseType,
          List<UpdateRequest> requests,
          CancellationToken cancellationToken = default)
        {
            try
            {
                var results = await DoAsync(x => x?.UpdateObjects(databaseType, requests), cancellationToken);
                // Same rule as the synchronous overload: notify only when every result succeeded.
                if (results != null && results.All(x => x.ErrorCode == 0))
                {
                    // Results are paired with requests by index, as in UpdateObjects.
                    for (int i = 0; i < requests.Count; i++)
                    {
                        var req = requests[i];
                        var res = results[i];
                        OnDataUpdated(new DataUpdatedEventArgs(req, res, databaseType));
                    }
                }
                return results;
            }
            catch (Exception ex)
            {
                // As in UpdateObjects, handler exceptions end up here too.
                HandleException(ex);
            }
            return null;
        }

        /// <summary>
        /// Вызывает событие <see cref="DataUpdated"/>.
        /// </summary>
        /// <param name="e">Параметры обновления данных.</param>
        protected virtual void OnDataUpdated(DataUpdatedEventArgs e)
        {
            // Handlers run synchronously on the calling thread. For UpdateObjectsAsync, that is
            // whichever thread the await resumed on.
            DataUpdated?.Invoke(this, e);
        }

        private T DoInternal<T>(Func<AdminSession, T> func)
        {
            try
            {
                // The volatile session is read once per call. A session replaced through Session
                // during the call only affects later calls.
                var session = GetAdminSession();
                // With no admin session, func is never called and default is returned. Callers
                // cannot tell "no session" apart from a null result.
                return session is null ? default : func.Invoke(session);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            // Reached only when HandleException ignored the exception.
            return default;
        }

        private T DoInternal<T>(Func<CentralServerClient, T> func)
        {
            try
            {
                var client = GetCentralServerClient();
                // With no client, func is never called and default is returned.
                return client is null ? default : func.Invoke(client);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            return default;
        }
        private void DoInternal(Action<AdminSession> action)
        {
            try
            {
                var session = GetAdminSession();
                // With no admin session, the action is skipped without any error.
                if (session is not null)
                    action.Invoke(session);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private AdminSession GetAdminSession()
        {
            return _session?.AdminSession;
        }

        private CentralServer.Audit.AuditJournal GetAuditJournal()
        {
            return _session?.AuditJournal;
        }

        private AuditRecordsResponse GetAuditRecords(AuditRecordsRequest request)
        {
            try
            {
                // A missing session or journal returns null without contacting the server.
                return GetAuditJournal()?.GetRecords(request);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            // Reached only when HandleException ignored the exception. The caller then sees no
            // response.
            return null;
        }

        private CentralServerClient GetCentralServerClient()
        {
            return _session?.Client;
        }

        /// <summary>
        /// Параметры события обновления данных.
        /// </summary>
        public class DataUpdatedEventArgs : EventArgs
        {
            /// <summary>
            /// Инициализирует новый экземпляр класса <see cref="DataUpdatedEventArgs"/>.
            /// </summary>
            /// <param name="request">Запрос обновления объекта.</param>
            /// <param name="result">Результат обновления объекта.</param>
            /// <param name="databaseType">Тип базы данных.</param>
            public DataUpdatedEventArgs(UpdateRequest request, UpdateResult result, DatabaseType databaseType)
            {
                UpdateRequest = request;
                UpdateResult = result;
                DatabaseType = databaseType;
            }

            /// <summary>
            /// Запрос обновления объекта.
            /// </summary>
            public UpdateRequest UpdateRequest { get; }
            /// <summary>
            /// Результат обновления объекта.
            /// </summary>
            public UpdateResult UpdateResult { get; }
            /// <summary>
            /// Тип базы данных.
            /// </summary>
            public DatabaseType DatabaseType { get; }
        }
    }

    /// <summary>
    /// Result of an audit query. AuditRecords is null when no response was received, and
    /// IsLimitExceeded is then false.
    /// </summary>
    public class AuditRecordsResult
    {
        public List<AuditRecord> AuditRecords { get; set; }
        public bool IsLimitExceeded { get; set; }
    }
}
