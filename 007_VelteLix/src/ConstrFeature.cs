    /*
     * Feature that is a parameter, selection and study container; both selection overloads are
     * redeclared to return XDLocalSelection.
     */
    using System;

    namespace VelteLix {
      public interface ConstrFeature : ParameterEntity, SelectionEntity, ModelEntity, PrimitiveModelEntity, SelectionContainer, ParameterContainer, StudyContainer {
        new XDLocalSelection selection();
        new XDLocalSelection selection(String name);
      }
    }
