/*
 * Adds review filters to PaginationParam: a question type, an answer value and a creation date
 * range, all nullable.
 */
using Application.Common.Pagination;
using Cyvato.Soldaro.Core.Entities.Order;
using System;

namespace Cyvato.Soldaro.Application.Dtos.Order;

public class ReviewFilterParam : PaginationParam
{
    public QuestionType? ReviewQuestion { get; set; }
    public QuestionValue? ReviewAnswer { get; set; }
    public DateTime? ReviewCreationDateFrom { get; set; }
    public DateTime? ReviewCreationDateTo { get; set; }
}
