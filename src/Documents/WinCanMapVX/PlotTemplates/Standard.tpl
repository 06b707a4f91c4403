TEXT1=|||@date{Date: ;yyyy-MM-dd}
