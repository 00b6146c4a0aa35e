/*
 * Enumerations describing user attributes such as gender, orientation, marital status, ethnicity,
 * education and connection type. Each is a plain enum numbered from 0 in declaration order, with
 * no explicit values.
 */
using UnityEngine;

namespace FyberPlugin
{
    public enum UserGender
    {
        male,
        female,
        other
    }

    public enum UserSexualOrientation
    {
        straight,
        bisexual,
        gay,
        unknown
    }

    public enum UserMaritalStatus
    {
        single,
        relationship,
        married,
        divorced,
        engaged
    }

    public enum UserEthnicity
    {
        asian,
        black,
        hispanic,
        indian,
        middle_eastern,
        native_american,
        pacific_islander,
        white,
        other
    }

    public enum UserEducation
    {
        /// <summary>
        /// other is 0, so default(UserEducation) is other and none is 1.
        /// </summary>
        other,
        none,
        high_school,
        in_college,
        some_college,
        associates,
        bachelors,
        masters,
        doctorate
    }

    public enum UserConnection
    {
        /// <summary>
        /// wifi is 0 and three_g is 1.
        /// </summary>
        wifi,
        three_g
    }
}
