namespace NORRITIA.Maui.Shared {
    
    public class Resource : _Microsoft.Android.Resource.Designer.Resource {
        
        public Resource() {
        }
    }
}
