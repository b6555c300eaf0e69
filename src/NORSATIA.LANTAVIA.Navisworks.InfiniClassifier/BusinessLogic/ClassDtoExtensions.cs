/*
 * Flattens a class tree into one list in depth-first order, with each class placed before its
 * descendants; the recursion follows Children and stops wherever Children is null.
 */
using Tallenex.LANTAVIA.InfiniBim.ClassifierAPI.DTO;
using System.Collections.Generic;

namespace NORSATIA.LANTAVIA.Navisworks.InfiniClassifier.BusinessLogic
{
    public static class ClassDtoExtensions
    {
        public static List<ClassDto> FlattenList(this ClassDto[] classes)
        {
            List<ClassDto> result = new List<ClassDto>();
            foreach (ClassDto dto in classes)
            {
                result.Add(dto);
                if (dto.Children is not null)
                {
                    result.AddRange(FlattenList(dto.Children));
                }
            }
            return result;
        }

    }
}
