namespace trashGame.ScoreService {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://scores.example/services", ConfigurationName="ScoreService.readerServicePortType")]
    public interface readerServicePortType {
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://scores.example/services/readerService.php/WriteScore", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc)]
        System.IAsyncResult BeginWriteScore(string name, string data, string myFile, System.AsyncCallback callback, object asyncState);
        
        void EndWriteScore(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://scores.example/services/readerService.php/ReadData", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc)]
        System.IAsyncResult BeginReadData(string myFile, System.AsyncCallback callback, object asyncState);
        
        [return: System.ServiceModel.MessageParameterAttribute(Name="returned")]
        string EndReadData(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://scores.example/services/readerService.php/WriteTotal", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc)]
        System.IAsyncResult BeginWriteTotal(string score, string myFile, System.AsyncCallback callback, object asyncState);
        
        void EndWriteTotal(System.IAsyncResult result);
    }
}
