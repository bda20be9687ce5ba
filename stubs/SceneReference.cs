// Small replacement for the SceneReference inspector helper: a reference to a scene by its path.
public class SceneReference
{
    public string path { get; set; }
}
