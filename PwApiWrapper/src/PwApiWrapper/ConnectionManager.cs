/*
 * Tracks datasource sessions so code can log in elsewhere and later return to the session that was
 * active when the manager was built. Sessions live in a per-thread table keyed by datasource name
 * and user, each holding a reference count and a native handle. Managers built on the same thread
 * therefore share one login per key. The constructor registers the active session as the entry
 * connection. OpenConnection logs in or reactivates, CloseConnection releases the latest open, and
 * Dispose releases the rest and reactivates the entry session without logging it out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;

namespace PwApiWrapper
{
    public class ConnectionManager : IDisposable
    {
        /// <summary>
        /// Key for the session table: two instances match when datasource name and user are equal,
        /// so type and schema file are ignored, and the hash uses the name alone to agree with
        /// that.
        /// </summary>
        private class Connection
        {
            public dmawin.DataSourceType DatasourceType;
            public string DatasourceName;
            public string User;
            public string SchemaFile;

            public override bool Equals(object obj)
            {
                Connection connection = obj as Connection;
                if (connection != null &&
                    DatasourceName == connection.DatasourceName &&
                    User == connection.User)
                {
                    return true;
                }
                return false;
            }

            public override int GetHashCode()
            {
                return DatasourceName.GetHashCode();
            }
        }

        /// <summary>
        /// Shared per key: refCount counts opens not yet closed across all managers on the thread,
        /// and hDSource stays zero until a handle is stored.
        /// </summary>
        private class ConnectionState 
        {
            public int refCount = 0;
            public IntPtr hDSource = IntPtr.Zero;
        }

        /// <summary>
        /// A ThreadStatic initializer runs only on the first thread that touches the class, so
        /// other threads see null here; the AllConnections getter creates their table on demand.
        /// </summary>
        [ThreadStatic]
        private static Hashtable allConnections = new Hashtable();

        private static Hashtable AllConnections
        {
            get
            {
                if (allConnections == null)
                {
                    allConnections = new Hashtable();
                }
                return allConnections;
            }
        }

        /// <summary>
        /// Captured at construction, so the manager keeps using the constructing thread's table
        /// even when called from another thread.
        /// </summary>
        private Hashtable threadConnections = AllConnections;
        /// <summary>
        /// Keys opened through this instance, matched with Connection.Equals; each key appears at
        /// most once, so repeat opens don't raise the shared count.
        /// </summary>
        private ArrayList instConnections = new ArrayList();

        private Connection EntryConnection = null;
        private Connection LastConnection = null;

        private bool disposed = false;

        public ConnectionManager()
        {
            bool bActive = false;
            int lService = 0;
            int lDatasourceType = 0;
            StringBuilder lptstrDatasource = new StringBuilder(100);
            StringBuilder lptstrUserInfo = new StringBuilder(100);
            StringBuilder lptstrCurrentProject = new StringBuilder(100);
            StringBuilder lptstrSchemaFile = new StringBuilder(100);

            // If no session is active or either call fails, EntryConnection stays null and Dispose
            // has nothing to restore; otherwise the active handle is stored, so activation goes by
            // handle and logs in with a null password only if that fails.
            bool success = dmscli.aaApi_GetConnectionInfo(new IntPtr(0), ref bActive, ref lDatasourceType, ref lService,
                                                          lptstrDatasource, 100, lptstrUserInfo, 100, lptstrCurrentProject,
                                                          100, lptstrSchemaFile, 100);

            if (success)
            {
                success = dmscli.aaApi_GetInternalDatasourceName(dmscli.aaApi_GetActiveDatasource(), lptstrDatasource, 100);

                if (success)
                {
                    EntryConnection = new Connection();
                    EntryConnection.DatasourceType = (dmawin.DataSourceType)lDatasourceType;
                    EntryConnection.DatasourceName = lptstrDatasource.ToString();
                    EntryConnection.User = lptstrUserInfo.ToString();
                    EntryConnection.SchemaFile = lptstrSchemaFile.ToString();
                    OpenConnection(EntryConnection, dmscli.aaApi_GetActiveDatasource(), null);
                }
            }
        }

        ~ConnectionManager()
        {
            // the entry session stays as the caller left it; only this manager's own sessions are closed
            EntryConnection = null;
            Dispose();
        }

        public void Dispose()
        {
            if (!disposed)
            {
                // A snapshot array is walked while each close drops one reference, logging out
                // only when a key's count reaches zero.
                foreach (Connection connection in instConnections.ToArray(typeof(Connection)))
                {
                    CloseConnection(connection);
                }
                if (EntryConnection != null)
                {
                    // The entry session is made active again before its reference is released, and
                    // suppressLogout keeps it logged in.
                    ActivateConnection(EntryConnection, null);
                    CloseConnection(EntryConnection, true);
                }
                disposed = true;
            }
        }

        public void OpenConnection(dmawin.DataSourceType dsType, String dsName, String userName, String userPassword, string schemaFile)
        {
            if(disposed)
            {
                throw new ObjectDisposedException("ConnectionManager");
            }

            Connection connection = new Connection();
            connection.DatasourceType = dsType;
            connection.DatasourceName = dsName;
            connection.User = userName;
            connection.SchemaFile = schemaFile;

            // Example: opening one datasource and user twice on this manager leaves refCount 1 and
            // only reactivates; a second manager opening it raises refCount to 2, so its close
            // won't log the first out.
            if (!this.instConnections.Contains(connection))
            {
                this.instConnections.Add(connection);
                OpenConnection(connection, userPassword);
            }
            else
            {
                ActivateConnection(connection, userPassword);
            }
            LastConnection = connection;
        }

        public void CloseConnection()
        {
            if (disposed)
            {
                throw new ObjectDisposedException("ConnectionManager");
            }
            // Only the most recent open is released; calling again without a new open does
            // nothing.
            if (this.LastConnection != null)
            {
                this.instConnections.Remove(LastConnection);
                CloseConnection(LastConnection);
                LastConnection = null;
            }
        }

        private void ActivateConnection(Connection connection, String password)
        {
            ConnectionState connectionState = (ConnectionState)threadConnections[connection];
            if (connectionState != null)
            {
                // A zero handle or a failed activation by handle falls back to a full login, and
                // the handle then active is stored; with no registered state the call does
                // nothing.
                if ((connectionState.hDSource == IntPtr.Zero) || (dmscli.aaApi_ActivateDatasourceByHandle(connectionState.hDSource) == IntPtr.Zero))
                {
                    if (dmscli._aaApi_Login(connection.DatasourceType, connection.DatasourceName, connection.User, password, connection.SchemaFile) == false)
                    {
                        throw new ProjectWiseLoginFailedException(connection.DatasourceName, connection.User);
                    }
                    connectionState.hDSource = dmscli.aaApi_GetActiveDatasource();
                }
            }
        }

        private void OpenConnection(Connection connection, String password)
        {
            ConnectionState connectionState = (ConnectionState)threadConnections[connection];
            if (connectionState == null)
            {
                connectionState = new ConnectionState();
                threadConnections[connection] = connectionState;
            }
            connectionState.refCount++;

            ActivateConnection(connection, password);
        }

        private void OpenConnection(Connection connection, IntPtr handle, String password)
        {
            ConnectionState connectionState = (ConnectionState)threadConnections[connection];
            if (connectionState == null)
            {
                connectionState = new ConnectionState();
                threadConnections[connection] = connectionState;
            }
            connectionState.refCount++;
            connectionState.hDSource = handle;

            ActivateConnection(connection, password);
        }

        private void CloseConnection(Connection connection)
        {
            CloseConnection(connection, false);
        }

        private void CloseConnection(Connection connection, bool suppressLogout)
        {
            ConnectionState connectionState = (ConnectionState)threadConnections[connection];
            if (connectionState != null)
            {
                // At zero the entry is removed, and logout happens only when a handle was stored
                // and logout isn't suppressed.
                if (--connectionState.refCount <= 0)
                {
                    threadConnections.Remove(connection);
                    if (!suppressLogout && connectionState.hDSource != IntPtr.Zero)
                    {
                        dmscli.aaApi_LogoutByHandle(connectionState.hDSource);
                    }
                }
            }
        }
    }
}
