/*
 * Adapts a PropertyUpdated delegate to the PropertyChangedCallback base by passing each
 * OnModelPropertyChanged argument straight to it.
 */
using BCFMCore.IssueFilter;

namespace BCFMCore;

public class DNETPropertyChangedCallback : PropertyChangedCallback
{
    private readonly PropertyUpdated _callback;

    public DNETPropertyChangedCallback(PropertyUpdated callback) => _callback = callback;

    public override void OnModelPropertyChanged(PropertyChangedArgs eventArgs) => _callback(eventArgs);
}
