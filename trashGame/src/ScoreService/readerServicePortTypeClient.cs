namespace trashGame.ScoreService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class readerServicePortTypeClient : System.ServiceModel.ClientBase<readerServicePortType>, readerServicePortType {
        private System.ServiceModel.ClientBase<readerServicePortType>.BeginOperationDelegate onBeginWriteScoreDelegate;
        private System.ServiceModel.ClientBase<readerServicePortType>.EndOperationDelegate onEndWriteScoreDelegate;
        private System.Threading.SendOrPostCallback onWriteScoreCompletedDelegate;
        private System.ServiceModel.ClientBase<readerServicePortType>.BeginOperationDelegate onBeginReadDataDelegate;
        private System.ServiceModel.ClientBase<readerServicePortType>.EndOperationDelegate onEndReadDataDelegate;
        private System.Threading.SendOrPostCallback onReadDataCompletedDelegate;
        private System.ServiceModel.ClientBase<readerServicePortType>.BeginOperationDelegate onBeginWriteTotalDelegate;
        private System.ServiceModel.ClientBase<readerServicePortType>.EndOperationDelegate onEndWriteTotalDelegate;
        private System.Threading.SendOrPostCallback onWriteTotalCompletedDelegate;
        private System.ServiceModel.ClientBase<readerServicePortType>.BeginOperationDelegate onBeginOpenDelegate;
        private System.ServiceModel.ClientBase<readerServicePortType>.EndOperationDelegate onEndOpenDelegate;
        private System.Threading.SendOrPostCallback onOpenCompletedDelegate;
        private System.ServiceModel.ClientBase<readerServicePortType>.BeginOperationDelegate onBeginCloseDelegate;
        private System.ServiceModel.ClientBase<readerServicePortType>.EndOperationDelegate onEndCloseDelegate;
        private System.Threading.SendOrPostCallback onCloseCompletedDelegate;
        public readerServicePortTypeClient() : 
                base(new System.ServiceModel.BasicHttpBinding(), new System.ServiceModel.EndpointAddress(System.Xml.Linq.XDocument.Load(System.Windows.Application.GetResourceStream(new System.Uri("ServiceReferences.ClientConfig", System.UriKind.Relative)).Stream).Root.Element("system.serviceModel").Element("client").Element("endpoint").Attribute("address").Value)) {
        }
        public readerServicePortTypeClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        public readerServicePortTypeClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        public readerServicePortTypeClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        public readerServicePortTypeClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> WriteScoreCompleted;
        public event System.EventHandler<ReadDataCompletedEventArgs> ReadDataCompleted;
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> WriteTotalCompleted;
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted;
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted;
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult readerServicePortType.BeginWriteScore(string name, string data, string myFile, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginWriteScore(name, data, myFile, callback, asyncState);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void readerServicePortType.EndWriteScore(System.IAsyncResult result) {
            base.Channel.EndWriteScore(result);
        }
        private System.IAsyncResult OnBeginWriteScore(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string name = ((string)(inValues[0]));
            string data = ((string)(inValues[1]));
            string myFile = ((string)(inValues[2]));
            return ((readerServicePortType)(this)).BeginWriteScore(name, data, myFile, callback, asyncState);
        }
        private object[] OnEndWriteScore(System.IAsyncResult result) {
            ((readerServicePortType)(this)).EndWriteScore(result);
            return null;
        }
        private void OnWriteScoreCompleted(object state) {
            if ((this.WriteScoreCompleted != null)) {
                System.ServiceModel.ClientBase<readerServicePortType>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<readerServicePortType>.InvokeAsyncCompletedEventArgs)(state));
                this.WriteScoreCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        public void WriteScoreAsync(string name, string data, string myFile) {
            this.WriteScoreAsync(name, data, myFile, null);
        }
        public void WriteScoreAsync(string name, string data, string myFile, object userState) {
            if ((this.onBeginWriteScoreDelegate == null)) {
                this.onBeginWriteScoreDelegate = new System.ServiceModel.ClientBase<readerServicePortType>.BeginOperationDelegate(this.OnBeginWriteScore);
            }
            if ((this.onEndWriteScoreDelegate == null)) {
                this.onEndWriteScoreDelegate = new System.ServiceModel.ClientBase<readerServicePortType>.EndOperationDelegate(this.OnEndWriteScore);
            }
            if ((this.onWriteScoreCompletedDelegate == null)) {
                this.onWriteScoreCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnWriteScoreCompleted);
            }
            base.InvokeAsync(this.onBeginWriteScoreDelegate, new object[] {
                        name,
                        data,
                        myFile}, this.onEndWriteScoreDelegate, this.onWriteScoreCompletedDelegate, userState);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult readerServicePortType.BeginReadData(string myFile, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginReadData(myFile, callback, asyncState);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        string readerServicePortType.EndReadData(System.IAsyncResult result) {
            return base.Channel.EndReadData(result);
        }
        private System.IAsyncResult OnBeginReadData(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string myFile = ((string)(inValues[0]));
            return ((readerServicePortType)(this)).BeginReadData(myFile, callback, asyncState);
        }
        private object[] OnEndReadData(System.IAsyncResult result) {
            string retVal = ((readerServicePortType)(this)).EndReadData(result);
            return new object[] {
                    retVal};
        }
        private void OnReadDataCompleted(object state) {
            if ((this.ReadDataCompleted != null)) {
                System.ServiceModel.ClientBase<readerServicePortType>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<readerServicePortType>.InvokeAsyncCompletedEventArgs)(state));
                this.ReadDataCompleted(this, new ReadDataCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        public void ReadDataAsync(string myFile) {
            this.ReadDataAsync(myFile, null);
        }
        public void ReadDataAsync(string myFile, object userState) {
            if ((this.onBeginReadDataDelegate == null)) {
                this.onBeginReadDataDelegate = new System.ServiceModel.ClientBase<readerServicePortType>.BeginOperationDelegate(this.OnBeginReadData);
            }
            if ((this.onEndReadDataDelegate == null)) {
                this.onEndReadDataDelegate = new System.ServiceModel.ClientBase<readerServicePortType>.EndOperationDelegate(this.OnEndReadData);
            }
            if ((this.onReadDataCompletedDelegate == null)) {
                this.onReadDataCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnReadDataCompleted);
            }
            base.InvokeAsync(this.onBeginReadDataDelegate, new object[] {
                        myFile}, this.onEndReadDataDelegate, this.onReadDataCompletedDelegate, userState);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult readerServicePortType.BeginWriteTotal(string score, string myFile, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginWriteTotal(score, myFile, callback, asyncState);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void readerServicePortType.EndWriteTotal(System.IAsyncResult result) {
            base.Channel.EndWriteTotal(result);
        }
        private System.IAsyncResult OnBeginWriteTotal(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string score = ((string)(inValues[0]));
            string myFile = ((string)(inValues[1]));
            return ((readerServicePortType)(this)).BeginWriteTotal(score, myFile, callback, asyncState);
        }
        private object[] OnEndWriteTotal(System.IAsyncResult result) {
            ((readerServicePortType)(this)).EndWriteTotal(result);
            return null;
        }
        private void OnWriteTotalCompleted(object state) {
            if ((this.WriteTotalCompleted != null)) {
                System.ServiceModel.ClientBase<readerServicePortType>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<readerServicePortType>.InvokeAsyncCompletedEventArgs)(state));
                this.WriteTotalCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        public void WriteTotalAsync(string score, string myFile) {
            this.WriteTotalAsync(score, myFile, null);
        }
        public void WriteTotalAsync(string score, string myFile, object userState) {
            if ((this.onBeginWriteTotalDelegate == null)) {
                this.onBeginWriteTotalDelegate = new System.ServiceModel.ClientBase<readerServicePortType>.BeginOperationDelegate(this.OnBeginWriteTotal);
            }
            if ((this.onEndWriteTotalDelegate == null)) {
                this.onEndWriteTotalDelegate = new System.ServiceModel.ClientBase<readerServicePortType>.EndOperationDelegate(this.OnEndWriteTotal);
            }
            if ((this.onWriteTotalCompletedDelegate == null)) {
                this.onWriteTotalCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnWriteTotalCompleted);
            }
            base.InvokeAsync(this.onBeginWriteTotalDelegate, new object[] {
                        score,
                        myFile}, this.onEndWriteTotalDelegate, this.onWriteTotalCompletedDelegate, userState);
        }
        private System.IAsyncResult OnBeginOpen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(callback, asyncState);
        }
        private object[] OnEndOpen(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndOpen(result);
            return null;
        }
        private void OnOpenCompleted(object state) {
            if ((this.OpenCompleted != null)) {
                System.ServiceModel.ClientBase<readerServicePortType>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<readerServicePortType>.InvokeAsyncCompletedEventArgs)(state));
                this.OpenCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        public void OpenAsync() {
            this.OpenAsync(null);
        }
        public void OpenAsync(object userState) {
            if ((this.onBeginOpenDelegate == null)) {
                this.onBeginOpenDelegate = new System.ServiceModel.ClientBase<readerServicePortType>.BeginOperationDelegate(this.OnBeginOpen);
            }
            if ((this.onEndOpenDelegate == null)) {
                this.onEndOpenDelegate = new System.ServiceModel.ClientBase<readerServicePortType>.EndOperationDelegate(this.OnEndOpen);
            }
            if ((this.onOpenCompletedDelegate == null)) {
                this.onOpenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnOpenCompleted);
            }
            base.InvokeAsync(this.onBeginOpenDelegate, null, this.onEndOpenDelegate, this.onOpenCompletedDelegate, userState);
        }
        private System.IAsyncResult OnBeginClose(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginClose(callback, asyncState);
        }
        private object[] OnEndClose(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndClose(result);
            return null;
        }
        private void OnCloseCompleted(object state) {
            if ((this.CloseCompleted != null)) {
                System.ServiceModel.ClientBase<readerServicePortType>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<readerServicePortType>.InvokeAsyncCompletedEventArgs)(state));
                this.CloseCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        public void CloseAsync() {
            this.CloseAsync(null);
        }
        public void CloseAsync(object userState) {
            if ((this.onBeginCloseDelegate == null)) {
                this.onBeginCloseDelegate = new System.ServiceModel.ClientBase<readerServicePortType>.BeginOperationDelegate(this.OnBeginClose);
            }
            if ((this.onEndCloseDelegate == null)) {
                this.onEndCloseDelegate = new System.ServiceModel.ClientBase<readerServicePortType>.EndOperationDelegate(this.OnEndClose);
            }
            if ((this.onCloseCompletedDelegate == null)) {
                this.onCloseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCloseCompleted);
            }
            base.InvokeAsync(this.onBeginCloseDelegate, null, this.onEndCloseDelegate, this.onCloseCompletedDelegate, userState);
        }
        protected override readerServicePortType CreateChannel() {
            return new readerServicePortTypeClientChannel(this);
        }
        private class readerServicePortTypeClientChannel : System.ServiceModel.ClientBase<readerServicePortType>.ChannelBase<readerServicePortType>, readerServicePortType {
            public readerServicePortTypeClientChannel(System.ServiceModel.ClientBase<readerServicePortType> client) : 
                    base(client) {
            }
            public System.IAsyncResult BeginWriteScore(string name, string data, string myFile, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = name;
                _args[1] = data;
                _args[2] = myFile;
                System.IAsyncResult _result = base.BeginInvoke("WriteScore", _args, callback, asyncState);
                return _result;
            }
            public void EndWriteScore(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("WriteScore", _args, result);
            }
            public System.IAsyncResult BeginReadData(string myFile, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = myFile;
                System.IAsyncResult _result = base.BeginInvoke("ReadData", _args, callback, asyncState);
                return _result;
            }
            public string EndReadData(System.IAsyncResult result) {
                object[] _args = new object[0];
                string _result = ((string)(base.EndInvoke("ReadData", _args, result)));
                return _result;
            }
            public System.IAsyncResult BeginWriteTotal(string score, string myFile, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = score;
                _args[1] = myFile;
                System.IAsyncResult _result = base.BeginInvoke("WriteTotal", _args, callback, asyncState);
                return _result;
            }
            public void EndWriteTotal(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("WriteTotal", _args, result);
            }
        }
    }
}
