// The namespaces that the API's files import; they hold no types of their own.
namespace VelteLix.GenericServer { }
namespace VelteLix.ModelData { }
namespace VelteLix.ModelData.Enums { }
namespace VelteLix.PropertyPkg { }
namespace VelteLix.SelectionPkg { }
namespace VelteLix.SolverPkg { }
